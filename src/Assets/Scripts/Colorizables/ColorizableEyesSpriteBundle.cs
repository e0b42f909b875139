/*
 * On an accepted colour change, writes the colour into the eye colour of the parent object's Pony
 * data.
 */
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableEyesSpriteBundle : ColorizableSpriteBundle
    {
        public override void OnColorApply()
        {
            transform.parent.GetComponent<Ponies.Pony>().ponyData.EyesColor = Color;
        }
    }
}
