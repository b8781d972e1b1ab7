/*
 * One named outline for XML serialization: Name and VectorSpriteType as attributes, and points
 * written as repeated Point elements through Points.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace Unicorn.Engine
{
    [Serializable]
    public class VectorSpriteShape : EventArgs
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public VectorSpriteShapeTypeEnum VectorSpriteType;

        [XmlIgnore]
        public Vector2[] points;

        [XmlElement(ElementName = "Point")]
        public Vector2[] Points
        {
            get { return points; }
            set { points = value; }
        }
    }
}
