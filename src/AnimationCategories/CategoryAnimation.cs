/*
 * Wraps one animation name for XML serialization; the empty constructor lets XmlSerializer create
 * instances.
 */
using System.Xml.Serialization;

namespace AnimationCategories
{
    [XmlType("CategoryAnimation")]
    public class CategoryAnimation
    {      
        [XmlElement("Name")]
        public string Name;

        public CategoryAnimation()
        {
        }

        public CategoryAnimation(string name)
        {
            Name = name;
        }
    }
    
}
