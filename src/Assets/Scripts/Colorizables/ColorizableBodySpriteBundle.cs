/*
 * On an accepted colour change, writes the colour into the body colour of the parent object's Pony
 * data.
 */
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableBodySpriteBundle : ColorizableSpriteBundle
    {
        public override void OnColorApply()
        {
            transform.parent.GetComponent<Ponies.Pony>().ponyData.BodyColor = Color;
        }
    }
}
