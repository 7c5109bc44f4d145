/*
 * Shows a 3D model in a RawImage by rendering it to a texture. Setting modelName releases the
 * current model, camera and texture, then a coroutine waits 0.1 s and spawns a camera from the
 * Camera2D pool and the model from the UIModel pool as its child. It renders into a new texture
 * sized to the rect and puts that texture on the RawImage. Disabling releases everything the same
 * way. The pools are static and shared by all instances.
 */
using System.Collections;
using SolbeTro;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class UI3DModel : MonoBehaviour
{
    [SerializeField]
    string modelname;
    public string modelName
    {
        get
        {
            return modelname;
        }
        set
        {
            modelname = value;
			recovery ();
            // The coroutine is started by name so recovery's StopCoroutine with the same name can
            // cancel a pending build.
            StartCoroutine("CreatCamera");
        }
    }

	public bool IsInitAnim = false;

    Transform modelTran;
    Transform cameraTran;
    RenderTexture renderTexture;
    Camera rtCamera;
    RawImage rawImage;
    static SpawnPool PoolCamera;
    static SpawnPool PoolEffect;
    void Awake()
    {
        rawImage = gameObject.GetComponent<RawImage>();
        if (rawImage == null)
        {
            rawImage = gameObject.AddComponent<RawImage>();
        }
        if(PoolCamera == null)
        {
            PoolCamera = PoolManager.Pools["Camera2D"];
            PoolEffect = PoolManager.Pools["UIModel"];
        }
    }

    public RectTransform rectTransform
    {
        get
        {
            return (transform as RectTransform);
        }
    }

    void OnEnable()
    {
        
    }

    IEnumerator CreatCamera()
    {
        yield return new WaitForSeconds(0.1f);
        // The wait lets a disable or a newer name arrive first. activeSelf checks only this
        // object, not its parents.
        if(!gameObject.activeSelf || rawImage == null)
        {
            yield break;
        }
        if (!string.IsNullOrEmpty(modelName))
        {

            cameraTran = PoolCamera.Spawn("Camera2D");
            if (cameraTran == null)
            {
                yield break;
            }
            cameraTran.name = name + "To2DCamera";
            rtCamera = cameraTran.GetComponent<Camera>();
            // The size comes from sizeDelta, which matches the on-screen size only when the
            // anchors don't stretch. For example, 200 by 300 gives a 200 by 300 texture with a
            // 24-bit depth buffer.
            renderTexture = new RenderTexture((int)rectTransform.sizeDelta.x, (int)rectTransform.sizeDelta.y, 24);
            renderTexture.antiAliasing = 4;
            rtCamera.targetTexture = renderTexture;
            modelTran = PoolEffect.Spawn(modelName, true);
            modelTran.SetParent(cameraTran, false);
			if(modelTran.gameObject.layer != LayerMask.NameToLayer("Effectfor2D"))
			{
				modelTran.SetLayerRecursive(LayerMask.NameToLayer("Effectfor2D"));
			}
            InitAnim(modelTran);
            rawImage.enabled = true;
            rawImage.texture = renderTexture;
        }
        else
        {
            rawImage.enabled = false;
        }
    }

    void InitAnim(Transform modelTran)
    {
        if (IsInitAnim)
        {
            var animManager = modelTran.GetComponent<PartnerAnimManager>();
            if (animManager)
            {
                animManager.Init();
                animManager.Enter();
            }
        }
    }


    void OnDisable()
    {
        recovery();
    }


    void recovery()
    {
        StopCoroutine("CreatCamera");
        if (modelTran != null)
        {
            
            PoolEffect.Despawn(modelTran);
            modelTran = null;
        }
        if (rtCamera != null)
        {
            PoolCamera.Despawn(cameraTran);
            rtCamera = null;
        }
        // The texture is destroyed but the field keeps the reference. A later recovery skips it,
        // because a destroyed Unity object compares equal to null.
        if (renderTexture != null)
        {
            Destroy(renderTexture);
        }
        if (rawImage != null)
        {
            rawImage.enabled = false;
        }
    }



}
