// Stand-in for UnityEngine.U2D.SpriteAtlas: art is blank, so each name gives a blank sprite of that name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
