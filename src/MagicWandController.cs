using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Threading;


/// <summary>
/// Magic-wand tool: clears alpha on pixels matching the clicked colour, either the connected region
/// or every matching pixel, and records each change for undo/redo.
/// </summary>
public class MagicWandController : MonoBehaviour, IPointerDownHandler {

    //Variables
    public Texture2D MagicCursor;
    public GameObject MagicWandPanel;
    public Image Image;


    public float ImageMaxWidth = 300;
    public float ImageMaxHeight = 300;

    public Slider ToleranceSlider;
    public GameController GameController;

    private Texture2D _startTexture;
    private Texture2D _texture;

    private int _texW;
    private int _texH;
    private Color[] _pixels;
    private Color[] _prevPixels;

    private int _rowPos;
    private int _colPos;
    private float _tolerance;
    private float _algoTolerance;
    private bool _global = false;

    private Thread _getNewTexture;
    private bool _inTextureCreating = false;

    private const float COLOR_MAX_DIF = 255;
    private const float TOLERANCE_SLIDER_MIN = 0;
    private const float TOLERANCE_SLIDER_MAX = 100;
    private const float TOLERANCE_REAL_MIN = 0.000001f;
    private const float TOLERANCE_REAL_MAX = 0.005f;

    /// <summary>
    /// Works on a copy of the current logo texture so the original stays available for
    /// RestoreDefault.
    /// </summary>
    void OnEnable(){
        _startTexture = GameController._currentLogoTexture;
        
        SetUIImage(_startTexture);
        _texture = new Texture2D(_startTexture.width, _startTexture.height);
        
        _texture.SetPixels(_startTexture.GetPixels());
        _texture.Apply();
    }
    //Mouse is hovering over the area that can use magic wand
    public void MouseEnter(){
        Cursor.SetCursor(MagicCursor, new Vector2(0.09f, 0.09f), CursorMode.Auto);
    }
    //Mouse is back outside the area that can use magic wand
    public void MouseExit(){
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
    //Mouse button down
    public void OnPointerDown(PointerEventData dat){
        Vector2 locCur;
        RectTransform imRT = GetComponent<RectTransform>();
        Vector2 screenPosition = dat.position;

        // A point that cannot be mapped into the image rectangle is ignored.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imRT, screenPosition, null, out locCur))
            return;

        // Local coordinates are centred on the pivot; adding half the width and height shifts them
        // to start at zero in the bottom-left corner, matching texture row and column order.
        int posX = (int)locCur.x;
        int posY = (int)locCur.y;
        if (posX < 0){
            posX += (int)imRT.rect.width / 2;
        }
        else{
            posX += (int)imRT.rect.width / 2;
        }

        if (posY > 0){
            posY += (int)imRT.rect.height / 2;
        }
        else{
            posY += (int)imRT.rect.height / 2;
        }

        // Scales rect position to texture pixels, e.g. y 150 in a 300-high rect on a 600-high
        // texture gives row 300. The top and right edges give the last row and column.
        _rowPos = Mathf.Min(Mathf.RoundToInt(posY / imRT.rect.height * _texture.height), _texture.height - 1);
        _colPos = Mathf.Min(Mathf.RoundToInt(posX / imRT.rect.width * _texture.width), _texture.width - 1);

        // Clicks are ignored while a fill thread is still running, so the shared pixel buffer is
        // written by only one fill at a time.
        if (!_inTextureCreating){
            // The undo record is added in Update, once the fill has given the "after" pixels.
            _prevPixels = Image.sprite.texture.GetPixels();
            BuildNewTexture(_global);
        }
        

    }
    //Tolerance slider on change method
    public void ToleranceSliderChange(){
        _tolerance = ToleranceSlider.value;
    }
    //Switch global mode on and off
    public void GlobalToggleChange(){
        _global = !_global;
    }
    //Set magic wand Image as default
    public void RestoreDefault()
    {
        Color[] prev = Image.sprite.texture.GetPixels();

        SetUIImage(_startTexture);

        _texture = new Texture2D(_startTexture.width, _startTexture.height);
        
        _pixels = _startTexture.GetPixels();
        _texture.SetPixels(_pixels);

        _texture.Apply();

        ActionsController.Instance.ChangeMagicWandTexture(SetNewTexture, prev, _pixels);

    }

    /// <summary>
    /// Hands the edited image to the logo and hides the panel, undoably: undo gives the logo its
    /// image back and reopens the panel on the edited image.
    /// </summary>
    public void SaveTexture(){
        Texture2D before = GameController._currentLogoTexture, after = _texture;
        ActionsController.Instance.BasicEventAction(
            //Do
            () => { GameController.SetLogo(after); MagicWandPanel.SetActive(false); },
            //Undo
            () => { GameController.SetLogo(before); MagicWandPanel.SetActive(true); SetNewTexture(after.GetPixels()); });

        GameController.SetLogo(after);
        MagicWandPanel.SetActive(false);
    }

    /// <summary>
    /// Fill threads cannot touch Unity textures, so the result is applied here on the main thread
    /// once the worker has finished.
    /// </summary>
    void Update(){
        if(_inTextureCreating && !_getNewTexture.IsAlive){
            _inTextureCreating = false;

            SetNewTexture(_pixels);
            ActionsController.Instance.ChangeMagicWandTexture(SetNewTexture, _prevPixels, _pixels);
        }
    }
    
    /// <summary>
    /// Snapshots size and pixels on the main thread before starting the worker, since the worker
    /// must not call the Unity API.
    /// </summary>
    private void BuildNewTexture(bool global = false){
        _texW = _texture.width;
        _texH = _texture.height;

        _pixels = _texture.GetPixels();

        // Maps slider 0..100 linearly onto 0.000001..0.005; for example 50 gives about 0.0025.
        _algoTolerance = Map(_tolerance, TOLERANCE_SLIDER_MIN, TOLERANCE_SLIDER_MAX, TOLERANCE_REAL_MIN, TOLERANCE_REAL_MAX);    

        if(global){
            _getNewTexture = new Thread(GetNewTextureGlobal);
            _getNewTexture.Start();
        }
        else{
            _getNewTexture = new Thread(GetNewTextureContiguous);
            _getNewTexture.Start();
        }
        
        _inTextureCreating = true;
    }

    /// <summary>
    /// Scanline flood fill: from each dequeued pixel it clears runs to the west and east on the
    /// same row and queues matching pixels above and below.
    /// </summary>
    private void GetNewTextureContiguous(){
        Color pixelColorTrans = _pixels[_rowPos * _texW + _colPos];

        Queue<int> queuePixels = new Queue<int>();
        queuePixels.Enqueue(_rowPos * _texW + _colPos);

        while(queuePixels.Count > 0){
            int curPixel = queuePixels.Dequeue();

            // Pixels cleared earlier have zero alpha and fail the tolerance test, which stops them
            // being processed twice.
            if(!ColorInTolerance(pixelColorTrans, _pixels[curPixel], _algoTolerance))
                continue;

            int west = curPixel;
            int east = curPixel + 1;

            // Stays on the current row: the lower bound is the index of the row's first pixel.
            while(west >= (curPixel / _texW) * _texW && ColorInTolerance(pixelColorTrans, _pixels[west], _algoTolerance)){
                _pixels[west] = new Color(_pixels[west].r, _pixels[west].g, _pixels[west].b, 0);

                if(west - _texW > 0 && ColorInTolerance(pixelColorTrans, _pixels[west - _texW], _algoTolerance)){
                    queuePixels.Enqueue(west - _texW);
                }

                if(west < (_pixels.Length - _texW - 1) && ColorInTolerance(pixelColorTrans, _pixels[west + _texW], _algoTolerance)){
                    queuePixels.Enqueue(west + _texW);
                }

                west--;
            }

            // The upper bound is the first index of the next row, so the run never wraps onto it.
            while(east < (curPixel / _texW + 1) * _texW && ColorInTolerance(pixelColorTrans, _pixels[east], _algoTolerance)){
                _pixels[east] = new Color(_pixels[east].r, _pixels[east].g, _pixels[east].b, 0);

                if(east - _texW > 0 && ColorInTolerance(pixelColorTrans, _pixels[east - _texW], _algoTolerance)){
                    queuePixels.Enqueue(east - _texW);
                }

                if(east < (_pixels.Length - _texW - 1) && ColorInTolerance(pixelColorTrans, _pixels[east + _texW], _algoTolerance)){
                    queuePixels.Enqueue(east + _texW);
                }

                east++;
            }
        }
    }

    /// <summary>
    /// Clears every pixel within tolerance of the clicked colour, wherever it lies in the image.
    /// </summary>
    private void GetNewTextureGlobal()
    {
        Color pixelColorTrans = _pixels[_rowPos * _texW + _colPos];

        for (int i = 0; i < _pixels.Length; i++)
        {
            if (ColorInTolerance(pixelColorTrans, _pixels[i], _algoTolerance))
                _pixels[i] = new Color(_pixels[i].r, _pixels[i].g, _pixels[i].b, 0);
        }
    }

    /// <summary>
    /// Also serves as the undo/redo callback, so it builds a fresh texture from whatever pixel
    /// array it is passed, at the size of the image the panel shows.
    /// </summary>
    private void SetNewTexture(Color[] pixels){
        _texture = new Texture2D(_texture.width, _texture.height);
        _texture.SetPixels(pixels);
        _texture.Apply();
        Debug.Log("Set New Texture!!!");

        SetUIImage(_texture);
    }
    

    /// <summary>
    /// Pivot at the centre, which is the origin that OnPointerDown's half-size offset assumes.
    /// </summary>
    private void SetUIImage(Texture2D texture){
        Image.sprite = Sprite.Create(texture, new Rect(0.0f,0.0f, texture.width,texture.height), new Vector2(0.5f, 0.5f));
        ScaleImageToNativeSize(texture);
    }

    /// <summary>
    /// Fits the texture inside ImageMaxWidth by ImageMaxHeight while keeping its aspect ratio: it
    /// fills the width first, then fits to the height if that is too tall.
    /// </summary>
    private void ScaleImageToNativeSize(Texture2D texture){
        float finalWidth = ImageMaxWidth;
        float finalHeight = ImageMaxWidth * texture.height / texture.width;

        if(finalHeight > ImageMaxHeight){
            finalHeight = ImageMaxHeight;
            finalWidth = ImageMaxHeight * texture.width / texture.height;
        }

        Image.GetComponent<RectTransform>().sizeDelta = new Vector2(finalWidth, finalHeight);
    }

    /// <summary>
    /// Pixels that are almost fully transparent never match, so they act as fill boundaries.
    /// </summary>
    private bool ColorInTolerance(Color first, Color second, float tolerance){
        if (second.a < 0.01f)
			return false;

		float red = Mathf.Abs (first.r - second.r);
		float green = Mathf.Abs (first.g - second.g);
		float blue = Mathf.Abs (first.b - second.b);

		// Colour channels are 0..1, so dividing by 255 makes the test per channel |diff| <=
		// tolerance * 255.
		if ((red / COLOR_MAX_DIF <= tolerance) && (green / COLOR_MAX_DIF <= tolerance) && (blue / COLOR_MAX_DIF <= tolerance))
			return true;
		else
			return false;
    }

    private float Map(float x, float inMin, float inMax, float outMin, float outMax){
		return ((x - inMin) * (outMax - outMin) / (inMax - inMin)) + outMin;
	}

}
