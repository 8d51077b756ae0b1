using UnityEngine;
using UnityEngine.UI;
using static Scenes.SceneBuilder;

namespace Scenes
{
    /// <summary>
    /// The Wizard: the Advanced editor built by its own scene code, its parts then held by pages that
    /// Next and Previous bring to the front: the animation (animations, categories, preview border),
    /// the filters (the filter panel, and its settings only on this page) and the finish (recording
    /// and project settings, the property and light panels, and the final preview with the top bar).
    /// </summary>
    public static class Wizard
    {
        public static void Build()
        {
            Advanced.Build();
            var canvas = GameObject.FindGameObjectWithTag("MainCanvas");
            var wizard = Child(canvas, "Wizard").AddComponent<WizardSwitchController>();
            var finish = Page(canvas, "Finish", "RecordingSettings", "Project", "Properties", "Lights");
            wizard.FinalePreview = Child(finish, "FinalePreview");
            Move(canvas, wizard.FinalePreview, "Preview", "TopBar");
            wizard.Canvases = new System.Collections.Generic.List<GameObject>
            {
                Page(canvas, "Animation", "Animations", "Categories", "PreviewSettings", "PreviewBorder"),
                Page(canvas, "Filters", "Filters", "FilterSettings"),
                finish,
            };
            wizard.FilterSettingsRect = wizard.Canvases[1].transform.Find("FilterSettings").gameObject;
            wizard.Next = Button(wizard.gameObject, "Next", "Next", wizard.NextEvent);
            wizard.Previous = Button(wizard.gameObject, "Previous", "Previous", wizard.PreviousEvent);
        }

        static GameObject Page(GameObject canvas, string name, params string[] parts)
        {
            var page = Child(canvas, name);
            Move(canvas, page, parts);
            return page;
        }

        static void Move(GameObject canvas, GameObject to, params string[] parts)
        {
            foreach (var part in parts)
                canvas.transform.Find(part).SetParent(to.transform, false);
        }
    }
}
