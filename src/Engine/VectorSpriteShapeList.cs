using System.Collections.Generic;

namespace Unicorn.Engine
{
    public enum VectorSpriteShapeTypeEnum
    {
        Polygon
    }

    /// <summary>
    /// Root of an obstruction file: the shapes, each named after the tile it belongs to.
    /// </summary>
    public class VectorSpriteShapeList
    {
        public List<VectorSpriteShape> Items = new List<VectorSpriteShape>();
    }
}
