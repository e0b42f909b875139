/*
 * On an accepted colour change, writes the colour into the hair colour of the parent object's Pony
 * data.
 */
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableHairSpriteBundle : ColorizableSpriteBundle
    {
        public override void OnColorApply()
        {
            transform.parent.GetComponent<Ponies.Pony>().ponyData.HairColor = Color;
        }
    }
}
