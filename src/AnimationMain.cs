/*
 * Base component for an animation scene. On Awake it walks every renderer under its own GameObject
 * and looks each material's shader up again by name, reassigning it when found and showing an
 * error dialog when not. The remaining virtual methods are hooks for speed, logo, external
 * animation, playback and coroutine control. Here each one only writes a log line, so a subclass
 * must override a hook for it to have any effect. The public fields hold the scene settings, the
 * logo and external animation objects and the camera clips, for subclasses and the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationMain : MonoBehaviour {
    public SceneSettings SceneSettings;

    public GameObject ExternalAnimation;
    public GameObject LogoAnimation;

    [Header("Camera Animation")]
    public AnimationClip CameraStartIdleAnim;
    public AnimationClip CameraEndIdleAnim;
    public List<AnimationClip> CameraShowAnimations;

    /// <summary>
    /// Virtual so subclasses can extend start-up; an override that does not call the base version
    /// also skips the shader refresh.
    /// </summary>
    public virtual void Awake() {
        UpdateMaterialsShaders(gameObject);
    }

    public void UpdateMaterialsShaders(GameObject obj) {
        // Passing true also returns renderers on inactive children, so hidden parts of the
        // hierarchy are refreshed as well.
        Renderer[] objectRenderers = obj.GetComponentsInChildren<Renderer>(true);

        foreach (Renderer renderer in objectRenderers) {
            // Reading renderer.materials gives this renderer its own material instances, so
            // changing a shader here leaves the shared material assets untouched.
            foreach (Material mat in renderer.materials) {
                string shaderName = mat.shader.name;
                // Shader.Find returns null when no shader of that name is available at run time.
                // The material then keeps its current shader, and a dialog appears once for every
                // such material.
                Shader shader = Shader.Find(shaderName);

                if (shader != null) {
                    mat.shader = shader;
                } else {
                    DialogBoxes.CallErrorBox("Some error occurred!", "Can't find shader" + shaderName + ". Animation can change!");
                }
            }
        }
    }

    public virtual void SetAnimationSpeedMultiplier(float multiplier) {
        Debug.Log("Standart Speed Set!");
    }

    public virtual void SetAnimationLogoRotationX(float angle) {
        Debug.Log("Standart Logo Rotation X!");
    }

    public virtual void SetAnimationLogoRotationY(float angle) {
        Debug.Log("Standart Logo Rotation Y!");
    }

    public virtual void SetAnimationLogoRotationZ(float angle) {
        Debug.Log("Standart Logo Rotation Z!");
    }

    public virtual void SetAnimationLogoSize(Vector3 size) {
        Debug.Log("Standart Animation Logo Size Set!");
    }

    public virtual void SetAnimationLogoTexture(Texture2D texture) {
        Debug.Log("Standart Animation Logo Texture Set!");
    }

    public virtual void ResizeLogoToNativeSize(float width, float height, bool saveAction) {
        Debug.Log("Standart Animatioon Logo To Native Size Resizer!");
    }

    public virtual void SetLogoPosition(Vector3 position) {
        Debug.Log("Standart Animation Logo Position Set!");
    }

    public virtual void SetExternalAnimSize(float size) {
        Debug.Log("Standart External Animation Size Set!");
    }

    public virtual void SetExternalAnimRotationX(float angle) {
        Debug.Log("Standart External Animation X Rotation Set!");
    }

    public virtual void SetExternalAnimRotationY(float angle) {
        Debug.Log("Standart External Animation Y Rotation Set!");
    }

    public virtual void SetExternalAnimRotationZ(float angle) {
        Debug.Log("Standart External Animation Z Rotation Set!");
    }

    public virtual void SetExternalAnimPositionX(float posX) {
        Debug.Log("Standart External Animation X Position Set!");
    }

    public virtual void SetExternalAnimPositionY(float posY) {
        Debug.Log("Standart External Animation Y Position Set!");
    }

    public virtual void SetExternalAnimPositionZ(float posZ) {
        Debug.Log("Standart External Animation Z Position Set!");
    }

    /// <summary>
    /// The base version ignores startAt and endAt; what they mean is left to the overriding class.
    /// </summary>
    public virtual void StartAnimation(float startAt, float endAt) {
        Debug.Log("Standart Animation Start!");
    }

    public virtual void SetSphereRotator(GameObject SphereRotator) {
        Debug.Log("Standart Sphere Rotator Creator!");
    }

    public virtual void SetLogo3Dim(Mesh mesh, float len) {
        Debug.Log("Standart 3 Dim Logo Set!");
    }

    public virtual void SetLogo3DimColor(Color color) {
        Debug.Log("Standart 3 Dim Logo Color Set!");
    }

    public virtual void SetLogoColor(Color color) {
        Debug.Log("Standart Logo Color Set!");
    }

    public virtual void PauseAnimation() {
        Debug.Log("Standart Animation Pause!");
    }

    public virtual void ContinueAnimation() {
        Debug.Log("Standart Animation Pause!");
    }

    public virtual void StopAnimationCoroutines() {
        Debug.Log("Standart Animation Coroutines Stop!");
    }


}
