/*
 * Holds one category's name, info text, colour and animation list, each mapped to a named XML
 * element. XmlSerializer uses the parameterless constructor, which leaves Animations null until it
 * is filled.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace AnimationCategories
{
    [XmlType("Category")]
    public class Category
    {
        public Category(string name, string info, Color color, List<CategoryAnimation> animations)
        {
            Name = name;
            Info = info;
            Color = color;
            Animations = animations;
        }

        public Category()
        {
        }

        [XmlElement("Name")]
        public string Name { get; set; }
        [XmlElement("Info")]
        public string Info { get; set; }
        [XmlElement("Color")]
        public Color Color { get; set; }
        [XmlArray("Animations"), XmlArrayItem("Animation")]
        public List<CategoryAnimation> Animations { get; set; }
    }
}
