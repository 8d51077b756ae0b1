/*
 * Applies the AnimationMain logo edits directly to the first Renderer found under LogoAnimation;
 * Awake also finds the resizer and the 3D extrusion among its children. Unlike the anchor-based
 * controller, rotation is set in world space and SetLogoPosition moves LogoAnimation itself. Any
 * ExternalType other than Animation makes Awake collect and stop the external particle systems.
 * SetAnimationLogoTexture must run before SetLogo3Dim, which sizes the extruded mesh from the
 * stored texture.
 */
using UnityEngine;

public class StandartAnimController : AnimationMain
{ 
    public ExternalTypeEnum ExternalType;

    private Renderer _logoRenderer;
    private LogoResizer _logoResizer;
    private ZDimCreator _3dLogo;

    private ParticleSystem[] _externalParticles;

    private Texture2D _currentLogoTexture;

    public bool Use3DLogo = true;

    public override void Awake()
    {
        base.Awake();

        // GetComponentInChildren also checks LogoAnimation itself and returns the first match it
        // finds, so every logo method acts on that single renderer.
        _logoRenderer = LogoAnimation.GetComponentInChildren<Renderer>();
        _logoResizer = LogoAnimation.GetComponentInChildren<LogoResizer>();
        // With Use3DLogo false, _3dLogo stays null; each 3D method checks the same flag before
        // using it.
        if (Use3DLogo)
        {
            _3dLogo = LogoAnimation.GetComponentInChildren<ZDimCreator>();
        }

        if (ExternalAnimation != null)
        {
            // Any value other than Animation counts here, which in this enum means only Particle.
            if (ExternalType != ExternalTypeEnum.Animation)
            {
                _externalParticles = ExternalAnimation.GetComponentsInChildren<ParticleSystem>();
                StopAllExternalParticles();
            }
        }
    }

    private void StopAllExternalParticles()
    {
        foreach (var particle in _externalParticles)
        {
            particle.Stop();
        }
    }

    private void StartAllExternalParticles()
    {
        foreach (var particle in _externalParticles)
        {
            particle.Play();
        }
    }

    /// <summary>
    /// Multiplies the current speed instead of setting it, so calls compound: two calls with 3 give
    /// nine times the original speed.
    /// </summary>
    private void SetExternalParticlesSpeedMultiplier(float multiplier)
    {
        foreach (var particle in _externalParticles)
        {
            var main = particle.main;
            main.simulationSpeed *= multiplier;
        }
    }

    /// <summary>
    /// Sets the world rotation, not the local one: only X is replaced, while Y and Z are read back
    /// as eulerAngles in the 0..360 range.
    /// </summary>
    public override void SetAnimationLogoRotationX(float angle)
    {
        _logoRenderer.transform.rotation = Quaternion.Euler(new Vector3(angle, _logoRenderer.transform.rotation.eulerAngles.y, _logoRenderer.transform.rotation.eulerAngles.z));
    }

    public override void SetAnimationLogoRotationY(float angle)
    {
        _logoRenderer.transform.rotation = Quaternion.Euler(new Vector3(_logoRenderer.transform.rotation.eulerAngles.x, angle, _logoRenderer.transform.rotation.eulerAngles.z));
    }

    public override void SetAnimationLogoRotationZ(float angle)
    {
        _logoRenderer.transform.rotation = Quaternion.Euler(new Vector3(_logoRenderer.transform.rotation.eulerAngles.x,  _logoRenderer.transform.rotation.eulerAngles.y, angle));
    }

    public override void SetAnimationLogoSize(Vector3 size)
    {
        _logoRenderer.gameObject.transform.localScale = size;
    }

    public override void SetAnimationLogoTexture(Texture2D texture)
    {
        _currentLogoTexture = texture;

        // Each call makes a new Sprites/Default material that holds the texture and replaces the
        // renderer's material.
        Material tempMaterial = new Material(Shader.Find("Sprites/Default"));
        tempMaterial.mainTexture = texture;
        _logoRenderer.material = tempMaterial;

        if (Use3DLogo)
        {
            // The extrusion gets a new black, non-glossy specular material, so any colour set
            // earlier through SetLogo3DimColor is replaced.
            Material tempMaterial3D = new Material(Shader.Find("Standard (Specular setup)"));
            tempMaterial3D.SetColor("_SpecColor", Color.black);
            tempMaterial3D.SetColor("_Color", Color.black);
            tempMaterial3D.SetFloat("_Glossiness", 0.0f);
            _3dLogo.GetComponent<Renderer>().material = tempMaterial3D;
        }
    }

    public override void ResizeLogoToNativeSize(float width, float height, bool saveAction)
    {
       
        _logoResizer.ResizeLogo(width, height, true, saveAction);
        
    }

    public override void SetSphereRotator(GameObject SphereRotator)
    {
        SphereRotator.GetComponent<RotationSphereController>().SetObject(_logoRenderer.gameObject);
    }

    public override void SetLogo3Dim(Mesh mesh, float len)
    {
        if (Use3DLogo)
        {
            MeshFilter mf = _3dLogo.GetComponent<MeshFilter>();
            mf.mesh = mesh;

            // A depth of zero collapses the mesh with zero scale on every axis. Otherwise a
            // 258-wide, 130-high texture gives X = 10/128 ≈ 0.078 and Y = 10/256 ≈ 0.039, and the
            // mesh sits lower by its depth plus 0.02.
            if (len == 0)
            {
                _3dLogo.transform.localScale = new Vector3(0, 0, len);
                _3dLogo.transform.localPosition = new Vector3(5, -len - 0.02f, 5);
            }
            else
            {
                _3dLogo.transform.localScale = new Vector3(10f / (_currentLogoTexture.height - 2), 10f / (_currentLogoTexture.width - 2), len);
                _3dLogo.transform.localPosition = new Vector3(5, -len - 0.02f, 5);
            }
        }
    }

    public override void SetLogo3DimColor(Color color)
    {
        if (Use3DLogo)
        {
            _3dLogo.GetComponent<Renderer>().material.color = color;
        }
    }

    public override void SetLogoColor(Color color)
    {
        _logoRenderer.material.color = color;
    }

    public override void SetLogoPosition(Vector3 position)
    {
        // Moves the whole LogoAnimation root in world space, not just the renderer.
        LogoAnimation.transform.position = position;
    }

    public enum ExternalTypeEnum
    {
        Animation = 0,
        Particle = 1,
    }
}
