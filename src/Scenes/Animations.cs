using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.SceneBuilder;

namespace Scenes
{
    /// <summary>
    /// The animations, blank placeholders for the art that the Unity project's asset files held:
    /// SpinLogo on StandartAnimController (built in) and GlowLogo on AdvancedStandartAnimController
    /// (downloaded from the bundle host), each with just what the code reads, registered as the
    /// prefabs "animprefabs/NAME" with their tiles "uiprefabs/NAME", which the bundles name. The tile,
    /// the animation and the categories entry share the name.
    /// </summary>
    public static class Animations
    {
        const string BundleHost = "https://bundles.example/AssetBundles/Windows/";

        /// <summary>Registers the animations and tiles; gives the game controller the built-in one.</summary>
        public static GameObject Register(GameController gameController)
        {
            var spin = SpinLogo();
            Resources.Register("animprefabs/SpinLogo", spin);
            Resources.Register("animprefabs/GlowLogo", GlowLogo());
            gameController.Animations = new List<GameObject> { spin };
            gameController.XMLs = new List<TextAsset> { Resources.Load<TextAsset>("Animations/SpinLogo") };

            var spinTile = Tile("SpinLogo", 0);
            Resources.Register("uiprefabs/SpinLogo", spinTile.gameObject);
            var glowTile = Tile("GlowLogo", -1);
            glowTile.AnimBundleURL = BundleHost + "anim/glowlogo";
            glowTile.AnimBundleVersionURL = BundleHost + "anim/GlowLogoVersion";
            Resources.Register("uiprefabs/GlowLogo", glowTile.gameObject);
            return spinTile.gameObject;
        }

        /// <summary>
        /// A tile: its image is tinted when selected, its button selects (or loads) the animation,
        /// and Download fetches the animation's bundle.
        /// </summary>
        static UIAnimController Tile(string name, int animNum)
        {
            var tile = Root(name).AddComponent<UIAnimController>();
            tile.gameObject.AddComponent<Image>();
            tile.gameObject.AddComponent<Button>().onClick.AddPersistentListener(tile.LoadXml);
            Label(tile.gameObject, "Name", name);
            tile.AnimNum = animNum;
            tile._animXmlName = name;
            tile.AnimationSelectColor = new Color(0.99f, 0.64f, 0.07f);
            tile.DownloadBtn = Button(tile.gameObject, "Download", "Download", tile.DownloadBtnClick);
            tile.DownloadBtn.gameObject.AddComponent<Image>();
            tile.DownloadSlider = Slider(tile.gameObject, "Progress", 0, 1);
            tile.DownloadSlider.gameObject.SetActive(false);
            return tile;
        }

        static GameObject SpinLogo()
        {
            var root = Root("SpinLogo");
            var controller = root.AddComponent<StandartAnimController>();
            controller.LogoAnimation = Child(root, "Logo");
            Logo(controller.LogoAnimation);
            Common(root, false);
            return root;
        }

        static GameObject GlowLogo()
        {
            var root = Root("GlowLogo");
            var controller = root.AddComponent<AdvancedStandartAnimController>();
            controller.LogoAnimation = controller.LogoPositionGO = Child(root, "Logo");
            controller.LogoRotateGO = controller.LogoScaleGO = Child(controller.LogoAnimation, "Turn");
            var picture = Logo(controller.LogoRotateGO);
            controller.LogoRenderers = new List<Renderer> { picture.GetComponent<Renderer>() };
            controller.LogoResizer = picture.GetComponent<LogoResizer>();
            controller.Logo3D = controller.LogoRotateGO.transform.Find("Logo3D").GetComponent<ZDimCreator>();
            Common(root, true);
            return root;
        }

        /// <summary>The logo's picture (first, as the controllers look it up) and its 3D extrusion.</summary>
        static GameObject Logo(GameObject parent)
        {
            var picture = Child(parent, "Picture");
            picture.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default"));
            picture.AddComponent<LogoResizer>();
            var logo3D = Child(parent, "Logo3D");
            logo3D.AddComponent<MeshFilter>();
            logo3D.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            logo3D.AddComponent<ZDimCreator>();
            return picture;
        }

        /// <summary>
        /// The animator, a stage and a sign that the property panels change (the stage's colour and
        /// picture, the sign's text), and the lights of the light panels: a directional one and, with
        /// lamp, a point light.
        /// </summary>
        static void Common(GameObject root, bool lamp)
        {
            root.AddComponent<Animator>();
            var stage = Child(root, "Stage");
            stage.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            var sign = Child(root, "Sign").AddComponent<TextMesh>();
            sign.text = root.name;
            var picture = new Texture2D(4, 4) { name = "Blank" };
            var objects = new List<GameObject> { stage };
            root.AddComponent<PropertiesHolder>().AnimationProperties = new List<AnimationProperty>
            {
                new AnimationProperty { Text = "Stage", Type = AnimationPropertyType.Color, DefaultColor = new Color(0.5f, 0.5f, 0.5f), Objects = objects },
                new AnimationProperty { Text = "Sign", Type = AnimationPropertyType.Text, DefaultText = root.name, Objects = new List<GameObject> { sign.gameObject } },
                new AnimationProperty { Text = "Backdrop", Type = AnimationPropertyType.Texture, DefaultTexture = picture, Objects = objects },
            };
            var lights = root.AddComponent<LightPropertiesHolder>();
            lights.LightAnimationProperties.Add(new LightAnimationProperty { Light = Add<Light>(root, "Sun"), Type = LightAnimationPropertyType.Directional });
            if (lamp)
                lights.LightAnimationProperties.Add(new LightAnimationProperty { Light = Add<Light>(root, "Lamp"), Type = LightAnimationPropertyType.Point });
        }
    }
}
