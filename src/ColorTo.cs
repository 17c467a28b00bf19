/*
 * Moves a shared copy of effectMaterial from colorStart to colorEnd as the main audio time goes
 * from startTimeStamp to endTimeStamp, with both stamps shifted by the scene's start time. Start
 * makes the copy and gives it to every child renderer. Update does three things. It gives the copy
 * to the renderers again on the first frame past the start. It writes a linear or smoothstepped
 * lerp each frame. At the end it writes colorEnd exactly and removes the component.
 */
using UnityEngine;

public class ColorTo : MonoBehaviour
{
    public float startTimeStamp;
    public float endTimeStamp;
    public Color colorStart;
    public Color colorEnd;
    public bool useCurrentColor;
    bool needsToInitMaterials = true;

    public Material effectMaterial;
    Material _material_INSTANCED;
    AudioSource asrc;

    public bool leanTween = false;

    void Start()
    {
        SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();

        if (sst != null)
        {
            startTimeStamp += sst.sceneStartTime;
            endTimeStamp += sst.sceneStartTime;
        }

        asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
        // effectMaterial must be set; the copy is shared by all child renderers.
        _material_INSTANCED = Instantiate(effectMaterial);
        _material_INSTANCED.color = colorStart;
        MaterialInit();
    }

    void ColorObject()
    {
        // The fraction is 0 at the start and 1 at the end. For example, with a start of 10 and an
        // end of 20, audio at 15 gives 0.5.
        float colorToOffsetTime = (asrc.time - startTimeStamp) / (endTimeStamp - startTimeStamp);

        if (leanTween)
        {
            // Eases in and out. For example, 0.25 becomes 0.15625, while 0.5 stays 0.5.
            colorToOffsetTime = (colorToOffsetTime* colorToOffsetTime) * (3f - 2f * colorToOffsetTime); // smoothstep
        }

        Color colorNew = Color.Lerp(colorStart, colorEnd, colorToOffsetTime);
        _material_INSTANCED.color = colorNew;
    }

    void MaterialInit()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = _material_INSTANCED;
        }
    }

    void Update()
    {

        if(asrc.time >= startTimeStamp)
        {
            if(useCurrentColor)
            {
                useCurrentColor = false;
                // Done once, on the first frame past the start time.
                colorStart = _material_INSTANCED.color;
            }

            if(needsToInitMaterials)
            {
                needsToInitMaterials = false;
                // Hands the copy out again once, so renderers changed since Start get it back.
                MaterialInit();
            }

            ColorObject();
        }

        if(asrc.time >=endTimeStamp)
        {
            // The final write gives colorEnd exactly, whatever the last lerp produced.
            _material_INSTANCED.color = colorEnd;
            Destroy(this);
        }
    }
}
