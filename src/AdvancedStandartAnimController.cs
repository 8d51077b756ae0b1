/*
 * Applies logo edits from the shared AnimationMain interface to a logo rig whose position,
 * rotation and scale sit on three separate anchor objects, each skipped when unassigned. Awake
 * collects and stops the particle systems under ExternalAnimation when ExternalType is Particle.
 * SetAnimationLogoTexture stores the texture, optionally redrawn onto a fixed-size canvas by
 * TextureCreator, and puts it on every renderer in LogoRenderers. SetLogo3Dim later sizes the
 * extruded mesh from that stored texture, so a texture must be set before it runs.
 * ResizeLogoToNativeSize uses the canvas size instead of the image size while pasting is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvancedStandartAnimController : AnimationMain
{
    [Header("Standard settings")]
    public ExternalTypeEnum ExternalType;
    [Header("Logo Settings")]
    public LogoResizer LogoResizer;
    public ZDimCreator Logo3D;
    public List<Renderer> LogoRenderers;
    /// <summary>
    /// Filled only in Awake when ExternalType is Particle and ExternalAnimation is assigned; the
    /// particle helpers iterate it and so depend on that case.
    /// </summary>
    private ParticleSystem[] _externalParticles;
    /// <summary>
    /// The texture last given to LogoRenderers: either the input texture or the pasted canvas built
    /// from it. SetLogo3Dim divides by its width and height.
    /// </summary>
    private Texture2D _currentLogoTexture;
    public bool Use3DLogo = true;

    [Header("Paste logo to texture")]
    public bool PasteLogoToTexture = false;
    public int TextureWidth = 2048;
    public int TextureHeight = 2048;

    /// <summary>
    /// Fractions of the canvas from 0 to 1; TextureCreator narrows one axis of this rectangle to
    /// keep the logo's aspect ratio.
    /// </summary>
    public float XMin = 0.0f;
    public float XMax = 1.0f;
    public float YMin = 0.0f;
    public float YMax = 1.0f;
    public Color BackColor = Color.white;

    [Header("Logo Anchors")]
    public GameObject LogoPositionGO;
    public GameObject LogoRotateGO;
    public GameObject LogoScaleGO;

    public override void Awake()
    {
        base.Awake();

        if (ExternalAnimation != null)
        {
            if (ExternalType == ExternalTypeEnum.Particle)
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
    /// Multiplies the current simulationSpeed instead of setting it, so calls compound: two calls
    /// with 2 give four times the original speed.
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
    /// Rebuilds the local rotation from Euler angles and replaces only X. Y and Z are read back
    /// from the current quaternion as eulerAngles, which Unity reports in the 0..360 range.
    /// </summary>
    public override void SetAnimationLogoRotationX(float angle)
    {
        if (LogoRotateGO != null)
        {
            LogoRotateGO.transform.localRotation = Quaternion.Euler(new Vector3(angle,
               LogoRotateGO.transform.localRotation.eulerAngles.y,
               LogoRotateGO.transform.localRotation.eulerAngles.z));
        }
    }

    public override void SetAnimationLogoRotationY(float angle)
    {
        if (LogoRotateGO != null)
        {
            LogoRotateGO.transform.localRotation = Quaternion.Euler(new Vector3(LogoRotateGO.transform.localRotation.eulerAngles.x,
                   angle,
                   LogoRotateGO.transform.localRotation.eulerAngles.z));
        }
    }

    public override void SetAnimationLogoRotationZ(float angle)
    {
        if (LogoRotateGO != null)
        {
            LogoRotateGO.transform.localRotation = Quaternion.Euler(new Vector3(LogoRotateGO.transform.localRotation.eulerAngles.x,
                LogoRotateGO.transform.localRotation.eulerAngles.y,
                   angle));
        }
    }

    public override void SetAnimationLogoSize(Vector3 size)
    {
        if (LogoScaleGO != null)
        {
            LogoScaleGO.transform.localScale = size;
        }
    }

    public override void SetAnimationLogoTexture(Texture2D texture)
    {
        _currentLogoTexture = texture;

        if (PasteLogoToTexture)
        {
            // While pasting, _currentLogoTexture holds the canvas and not the input, so
            // SetLogo3Dim scales by TextureWidth and TextureHeight.
            _currentLogoTexture = TextureCreator.PasteImageToTexture(texture, TextureWidth, TextureHeight, XMin, XMax, YMin, YMax, BackColor);
        }
         
            // Renderer.material gives each renderer its own material instance, so the texture is
            // set per renderer rather than on a shared asset.
            foreach (var renderer in LogoRenderers)
            {
                renderer.material.mainTexture = _currentLogoTexture;
            }
        
        if (Use3DLogo && Logo3D != null)
        {
            // Each texture change gives the extrusion a new black, non-glossy specular material,
            // which replaces any colour set earlier through SetLogo3DimColor.
            Material tempMaterial = new Material(Shader.Find("Standard (Specular setup)"));
            tempMaterial.SetColor("_SpecColor", Color.black);
            tempMaterial.SetColor("_Color", Color.black);
            tempMaterial.SetFloat("_Glossiness", 0.0f);
            Logo3D.GetComponent<Renderer>().material = tempMaterial;
        }
    }

    public override void ResizeLogoToNativeSize(float width, float height, bool saveAction)
    {
        if (LogoResizer != null)
        {
            // The pasted canvas is TextureWidth x TextureHeight pixels, so that is its native size
            // whatever the source image measured.
            if (PasteLogoToTexture)
            {
                LogoResizer.ResizeLogo(TextureWidth, TextureHeight, true, saveAction);
            }
            else
            {
                LogoResizer.ResizeLogo(width, height, true, saveAction);
            }
        }
    }

    public override void SetSphereRotator(GameObject SphereRotator)
    {
        // Hands the parent of the first logo renderer to the rotator, so LogoRenderers needs at
        // least one entry that has a parent.
        SphereRotator.GetComponent<RotationSphereController>().SetObject(LogoRenderers[0].transform.parent.gameObject);
    }

    public override void SetLogo3Dim(Mesh mesh, float len)
    {
        if (Use3DLogo && Logo3D != null)
        {
            MeshFilter mf = Logo3D.GetComponent<MeshFilter>();
            mf.mesh = mesh;

            // A depth of zero collapses the mesh with zero scale on every axis. Otherwise X comes
            // from the texture height and Y from its width: a 258-wide, 130-high texture gives X =
            // 10/128 ≈ 0.078 and Y = 10/256 ≈ 0.039. In both cases the mesh sits lower by its own
            // depth plus 0.02.
            if (len == 0)
            {
                Logo3D.transform.localScale = new Vector3(0, 0, len);
                Logo3D.transform.localPosition = new Vector3(5, -len - 0.02f, 5);
            }
            else
            {
                Logo3D.transform.localScale = new Vector3(10f / (_currentLogoTexture.height - 2), 10f / (_currentLogoTexture.width - 2), len);
                Logo3D.transform.localPosition = new Vector3(5, -len - 0.02f, 5);
            }
        }
    }

    public override void SetLogo3DimColor(Color color)
    {
        if (Use3DLogo && Logo3D != null)
        {
            Logo3D.GetComponent<Renderer>().material.color = color;
        }
    }

    public override void SetLogoColor(Color color)
    {
        foreach (var renderer in LogoRenderers)
        {
            renderer.material.color = color;
        }
    }

    public override void SetLogoPosition(Vector3 position)
    {
        if (LogoPositionGO != null)
        {
            LogoPositionGO.transform.localPosition = position;
        }
    }

    public enum ExternalTypeEnum
    {
        Animation = 0,
        Particle = 1,
    }
}
