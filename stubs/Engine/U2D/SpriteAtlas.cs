// Stand-in for UnityEngine.U2D.SpriteAtlas: art is blank, so every name gives a placeholder sprite.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>As Unity does, the atlas hands out a copy named "name(Clone)".</summary>
        public Sprite GetSprite(string name) => new Sprite { name = name + "(Clone)" };
    }
}
