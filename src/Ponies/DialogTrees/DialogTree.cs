/*
 * Contract for a pony dialog: setup, the offered player phrase keys, and reply handling.
 */
namespace Ponies.DialogTrees
{
    public abstract class DialogTree
    {
        public abstract void InitTree();
        public abstract string[] GetKeys();
        public abstract void EnterPhrase(string key);
    }
}
