/*
 * Keeps an XML-serializable list of categories and answers lookups on it by category name. Each
 * category has info text, a colour and a list of animation names. Every lookup walks
 * CategoriesList in order and acts on the first category whose Name exactly equals the given
 * string, so matching is case-sensitive. AddCategory keeps names unique by refusing one already
 * present. A lookup for a missing name returns null, false or white rather than throwing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace AnimationCategories
{
    public class Categories
    {
        /// <summary>
        /// XmlSerializer writes this list as a CategoriesList element holding one Category element
        /// per entry.
        /// </summary>
        [XmlArray("CategoriesList"), XmlArrayItem("Category")]
        public List<Category> CategoriesList = new List<Category>();

        /// <summary>
        /// Returns false and leaves the list unchanged when the name is taken; the animations list
        /// is stored as passed in.
        /// </summary>
        public bool AddCategory(string name, string info, Color color, List<CategoryAnimation> animations)
        {
            if (!HasCategoryWithName(name))
            {
                CategoriesList.Add(new Category(name, info, color, animations));
                return true;
            } else return false;
        }

        /// <summary>
        /// Returns the live list, so a caller's changes alter this collection.
        /// </summary>
        public List<Category> GetCategories()
        {
            return CategoriesList;
        }

        public List<string> GetCategoriesNames()
        {
            List<string> categories = new List<string>();
            foreach (Category c in CategoriesList)
            {
                categories.Add(c.Name);
            }
            return categories;
        }

        /// <summary>
        /// The HashSet keeps one copy of an animation used by several categories, and the result
        /// follows the set's order, not the categories'.
        /// </summary>
        public List<string> GetUsedAnimationsNames()
        {
            HashSet<string> hashedAnimations = new HashSet<string>();
            foreach (Category c in CategoriesList)
            {
                foreach (CategoryAnimation ca in c.Animations)
                    hashedAnimations.Add(ca.Name);              
            }
            return new List<string>(hashedAnimations);
        }

        public bool HasCategoryWithName(string name)
        {
            foreach (Category c in CategoriesList)
            {
                if (c.Name == name)
                    return true;
            }
            return false;
        }

        public string GetCategoryInfo(string categoryName)
        {
            foreach (Category c in CategoriesList)
            {
                if (c.Name == categoryName)
                    return c.Info;
            }
            return null;
        }

        public Color GetCategoryColor(string categoryName)
        {
            foreach (Category c in CategoriesList)
            {
                if (c.Name == categoryName)
                    return c.Color;
            }
            // A missing category yields white, the same result as a category whose colour is
            // white.
            return Color.white;
        }

        public List<CategoryAnimation> GetCategoryAnimations(string categoryName)
        {
            foreach (Category c in CategoriesList)
            {
                if (c.Name == categoryName)
                    return c.Animations;
            }
            return null;
        }

        public bool DeleteCategory(string categoryName)
        {
            foreach (Category c in CategoriesList)
            {
                if (c.Name == categoryName)
                {
                    // Returning straight after Remove stops the foreach before it steps over the
                    // changed list.
                    CategoriesList.Remove(c);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the first animation with the given name in the matching category, and
        /// returns false when either name is not found.
        /// </summary>
        public bool DeleteAnimationFromCategory(string categoryName, string animName)
        {
            foreach (Category c in CategoriesList)
            {
                if (c.Name == categoryName)
                {
                    foreach (CategoryAnimation ca in c.Animations)
                    {
                        if (ca.Name == animName)
                        {
                            c.Animations.Remove(ca);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
