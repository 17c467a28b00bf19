/*
 * Runs a scripted effects sequence. Each public method triggers one effect: most add a new effect
 * component to a scene object and set its colours, durations and intencity; others call the shared
 * CameraFlash and CameraShaker instances or play particle systems. Every call adds another
 * component beside any that are still on the object, and none is removed here. Two counters carry
 * over between calls: triColorInt steps through triColors for the triangle flashes, and colorIndex
 * steps through skullColors for the three skull flashes. FlashCameraInSkullColor reads back the
 * colour used by the latest skull flash. If startFromTimeStamp is set, Awake moves the
 * PlayableDirector on this same object to that time two seconds after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class TimeLineControllerFCK : MonoBehaviour
{
    /// <summary>
    /// Timeline time in seconds to jump to. Any value of zero or below, including the default -1,
    /// turns the jump off.
    /// </summary>
    public float startFromTimeStamp = -1;

    public GameObject cameraG;
    public GameObject fck;
    public GameObject f;
    public GameObject c;
    public GameObject k;
    public GameObject triangles;
    public GameObject skull1;
    public GameObject skull2;
    public GameObject skull3;
    public GameObject endLeterF;
    public GameObject endLeterC;
    public GameObject endLeterK;
    public ParticleSystem bones;
    public ParticleSystem explodeBones;
    public ParticleSystem explodeRedBones;
    public FADE_TO_BLACK_AND_END ftbae;

    public FCK_FONT fck_font;
    /// <summary>
    /// FlashTriangles pairs entry triColorInt - 1 with entry triColorInt. Starting triColorInt at 1
    /// keeps the lower index at zero or above, so entry 0 is only ever a "from" colour and the last
    /// entry only a "to" colour.
    /// </summary>
    private Color[] triColors = new Color[] { new Color(0, 1.0f, 0), new Color(0, 0, 0.93f), new Color(1, 1.0f, 0), new Color(0, 1, 1), new Color(1, 0, 1), new Color(0.5f,0, 0.5f), new Color(1, 1, 0)};
    /// <summary>
    /// Runs from 1 to 6 and wraps back to 1 when it reaches triColors.Length (7), so the pairs go
    /// (0,1), (1,2) ... (5,6) and then repeat.
    /// </summary>
    private int triColorInt = 1;
    /// <summary>
    /// All three skulls share one colorIndex, so the colour sequence continues across skulls:
    /// calling FlashSkull1, FlashSkull2 and FlashSkull3 in turn gives red, green and blue with the
    /// default list.
    /// </summary>
    public Color[] skullColors = new Color[] { Color.red, Color.green, Color.blue, Color.magenta, Color.yellow };
    /// <summary>
    /// The first FlashF, FlashC or FlashK call sets its own flag, so only that first ColorFlasher
    /// gets resetMaterialWhenDone = false; later ones keep the component's default.
    /// </summary>
    private bool firstFflash = false;
    private bool firstCflash = false;
    private bool firstKflash = false;
    /// <summary>
    /// Index of the next skull colour. It wraps to 0 when it reaches skullColors.Length.
    /// </summary>
    private int colorIndex = 0;

    private void Awake()
    {
        if (startFromTimeStamp > 0)
        {
            // The PlayableDirector must be on this same GameObject. Because of the two-second
            // wait, the timeline plays from its start for that long before it jumps.
            var pd = this.gameObject.GetComponent<PlayableDirector>();
            StartCoroutine(JumpInTime(2, startFromTimeStamp, pd));
        }
    }
    /// <summary>
    /// WaitForSeconds counts scaled game time. Once it ends, setting pd.time moves playback to
    /// jumpToTimeStamp.
    /// </summary>
    private IEnumerator JumpInTime(float secondsUntilJump, float jumpToTimeStamp, PlayableDirector pd)
    {
        yield return new WaitForSeconds(secondsUntilJump);
        pd.time = jumpToTimeStamp;
    }

    void Start()
    {
        // At start, only renderers whose names contain "triangle" are visible under triangles.
        SetTrianglesToTriangles();
    }

    public void FlashF()
    {
        // Every call adds a new green/red ColorFlasher and a new ScaleBackAndForth to F. intencity
        // is half of completeDuration, so 0.125.
        ColorFlasher c = this.f.AddComponent<ColorFlasher>();
        if(firstFflash == false)
        {
            firstFflash = true;
            c.resetMaterialWhenDone = false;
        }
        c.colors = new Color[] { new Color(0.0f, 1.0f, 0.0f), new Color(1.0f, 0.0f, 0.0f) };
        c.completeDuration = 0.25f;
        c.intencity = c.completeDuration * 0.5f;

        ScaleBackAndForth s = this.f.AddComponent<ScaleBackAndForth>();
        // The scale pulses between 1 and 1.1 on every axis.
        s.scales = new Vector3[] { new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f) };
        s.completeDuration = 0.1f;
        s.intencity = 0.1f;
    }

    public void FlashC()
    {
        // The local variable c hides the field of the same name, so this.c is needed to reach the
        // C GameObject.
        ColorFlasher c = this.c.AddComponent<ColorFlasher>();
        if (firstCflash == false)
        {
            firstCflash = true;
            c.resetMaterialWhenDone = false;
        }
        c.colors = new Color[] { new Color(0.0f, 1.0f, 0.0f), new Color(1.0f, 0.0f, 0.0f) };
        c.completeDuration = 0.25f;
        c.intencity = c.completeDuration * 0.5f;

        ScaleBackAndForth s = this.c.AddComponent<ScaleBackAndForth>();
        s.scales = new Vector3[] { new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f) };
        s.completeDuration = 0.1f;
        s.intencity = 0.1f;
    }

    /// <summary>
    /// Matching is a case-sensitive substring test on each renderer's GameObject name. A name that
    /// contains neither word is hidden by both Set methods. The triangles object's own renderer is
    /// included, and inactive children are skipped by this overload.
    /// </summary>
    public void SetTrianglesToTriangles()
    {
        Renderer[] rends = this.triangles.GetComponentsInChildren<Renderer>();
        foreach(Renderer r in rends)
        {
            if(r.gameObject.name.Contains("triangle"))
            {
                r.enabled = true;
            }
            else
            {
                r.enabled = false;
            }
        }
    }

    public void SetTrianglesToHearts()
    {
        Renderer[] rends = this.triangles.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            if (r.gameObject.name.Contains("heart"))
            {
                r.enabled = true;
            }
            else
            {
                r.enabled = false;
            }
        }
    }

    public void FlashK()
    {
        // Same as FlashF and FlashC, with its own first-call flag.
        ColorFlasher c = this.k.AddComponent<ColorFlasher>();
        if (firstKflash == false)
        {
            firstKflash = true;
            c.resetMaterialWhenDone = false;
        }
        c.colors = new Color[] { new Color(0.0f, 1.0f, 0.0f), new Color(1.0f, 0.0f, 0.0f) };
        c.completeDuration = 0.25f;
        c.intencity = c.completeDuration * 0.5f;

        ScaleBackAndForth s = this.k.AddComponent<ScaleBackAndForth>();
        s.scales = new Vector3[] { new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f) };
        s.completeDuration = 0.1f;
        s.intencity = 0.1f;
    }

    public void FlashCameraGreen()
    {
        CameraColorFlasher c = this.cameraG.AddComponent<CameraColorFlasher>();
        c.colors = new Color[] { new Color(0.0f, 0.0f, 0.0f), new Color(0.0f, 1.0f, 0.0f) };
        c.completeDuration = 0.5f;
        // Here intencity is half of completeDuration (0.25). The two methods below set it equal to
        // completeDuration instead.
        c.intencity = c.completeDuration * 0.5f;
    }
    public void FlashCameraQuick()
    {
        CameraColorFlasher c = this.cameraG.AddComponent<CameraColorFlasher>();
        c.colors = new Color[] { new Color(0.0f, 0.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f) };
        c.completeDuration = 0.1337f;
        c.intencity = 0.1337f;
    }

    public void FlashCameraRed()
    {
        CameraColorFlasher c = this.cameraG.AddComponent<CameraColorFlasher>();
        c.colors = new Color[] { new Color(0.0f, 0.0f, 0.0f), new Color(1.0f, 0.0f, 0.0f) };
        c.completeDuration = 0.2337f;
        c.intencity = 0.2337f;
        // This also starts the same red burst that PlayExplodeRedBones plays.
        this.explodeRedBones.Play();
    }

    public void RotateFCKToX0()
    {
        RotateBackAndForth rb = this.fck.AddComponent<RotateBackAndForth>();
        rb.completeDuration = 0.5f;
        rb.intencity = 0.5f;
        // The first pass runs from endAt, the copy whose x is 180, back to the current rotation.
        rb.startAt = this.fck.transform.localRotation.eulerAngles;
        // Only x is replaced. y and z keep their current local values, and Unity reports Euler
        // angles in the 0–360 range.
        Vector3 euler = this.fck.transform.localRotation.eulerAngles;
        euler.x = 180;
        rb.endAt = euler;
    }

    public void FadeToBlackAndEndDemo()
    {
        this.ftbae.StartEffect();
    }


    public void FlashTriangles()
    {
        // This takes every renderer under triangles, including ones hidden by the Set methods,
        // because r.enabled is not checked. It adds a ColorFlasher to each renderer's object and a
        // ScaleBackAndForth to its parent. The pulse keeps x and y at 0.1769 and moves z between
        // 0.1 and 0.2.
        Renderer[] rends = this.triangles.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            ColorFlasher c = r.gameObject.AddComponent<ColorFlasher>();            
            c.colors = new Color[] { this.triColors[triColorInt - 1], this.triColors[triColorInt]};
            c.completeDuration = 0.1f;
            c.intencity = c.completeDuration * 0.5f;
            c.resetMaterialWhenDone = false;
            ScaleBackAndForth s = r.transform.parent.gameObject.AddComponent<ScaleBackAndForth>();
            s.scales = new Vector3[] { new Vector3(0.1769f, 0.1769f, 0.1f), new Vector3(0.1769f, 0.1769f, 0.2f) };
            s.completeDuration = 0.15f;
            s.intencity = 0.15f;
        }
        // The counter advances once per call, not once per renderer, so every renderer in one call
        // shares a colour pair. For example, with triColorInt at 6 the pair is (triColors[5],
        // triColors[6]), and the counter then wraps to 1.
        triColorInt ++;
        if(triColorInt == this.triColors.Length)
        {
            triColorInt = 1;
        }
    }

    public void FlashEndLetterF()
    {
        // Every renderer under endLeterF flashes cyan/magenta with intencity 0.3 × 0.1337 ≈
        // 0.0401. The C and K versions below are identical apart from their target.
        Renderer[] rends = this.endLeterF.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            ColorFlasher c = r.gameObject.AddComponent<ColorFlasher>();
            c.colors = new Color[] { new Color(0.0f, 1.0f, 1.0f), new Color(1.0f, 0.0f, 1.0f) };
            c.completeDuration = 0.3f;
            c.intencity = c.completeDuration * 0.1337f;
        }

    }
    public void FlashEndLetterC()
    {
        Renderer[] rends = this.endLeterC.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            ColorFlasher c = r.gameObject.AddComponent<ColorFlasher>();
            c.colors = new Color[] { new Color(0.0f, 1.0f, 1.0f), new Color(1.0f, 0.0f, 1.0f) };
            c.completeDuration = 0.3f;
            c.intencity = c.completeDuration * 0.1337f;
        }
    }
    public void FlashEndLetterK()
    {
        Renderer[] rends = this.endLeterK.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            ColorFlasher c = r.gameObject.AddComponent<ColorFlasher>();
            c.colors = new Color[] { new Color(0.0f, 1.0f, 1.0f), new Color(1.0f, 0.0f, 1.0f) };
            c.completeDuration = 0.3f;
            c.intencity = c.completeDuration * 0.1337f;
        }
    }


    public void FlashSkull1()
    {

        ColorFlasherSkull c = this.skull1.AddComponent<ColorFlasherSkull>();
        // Both entries are the same skull colour, and setColorOnly is on. colorIndex then
        // advances: after index 4 (yellow) it wraps to 0 (red).
        c.colors = new Color[] { this.skullColors[this.colorIndex], this.skullColors[this.colorIndex]};
        c.setColorOnly = true;
        c.completeDuration = 0.25f;
        c.intencity = c.completeDuration * 0.5f;
        colorIndex ++;
        if(colorIndex == this.skullColors.Length)
        {
            colorIndex = 0;
        }
    }
    

    public void StartBones()
    {
        this.bones.Play();
    }

    public void StopBones()
    {
        this.bones.Stop();
    }

    public void PlayExplodeBones()
    {
        this.explodeBones.Play();
    }
    public void PlayExplodeRedBones()
    {
        this.explodeRedBones.Play();
    }

    public void FlashSkull2()
    {

        // Same as FlashSkull1, but on skull2. Because the index is shared, its colour depends on
        // how many skull flashes came before it.
        ColorFlasherSkull c = this.skull2.AddComponent<ColorFlasherSkull>();
        c.colors = new Color[] { this.skullColors[this.colorIndex], this.skullColors[this.colorIndex] };
        c.setColorOnly = true;
        c.completeDuration = 0.25f;
        c.intencity = c.completeDuration * 0.5f;
        colorIndex++;
        if (colorIndex == this.skullColors.Length)
        {
            colorIndex = 0;
        }
    }

    public void FlashSkull3()
    {

        ColorFlasherSkull c = this.skull3.AddComponent<ColorFlasherSkull>();
        c.colors = new Color[] { this.skullColors[this.colorIndex], this.skullColors[this.colorIndex] };
        c.setColorOnly = true;
        c.completeDuration = 0.25f;
        c.intencity = c.completeDuration * 0.5f;
        colorIndex++;
        if (colorIndex == this.skullColors.Length)
        {
            colorIndex = 0;
        }
    }

    public void FlashCameraInSkullColor()
    {
        // colorIndex - 1 is the colour the latest skull flash used. When colorIndex is 0, because
        // it just wrapped or no flash has run yet, this falls back to the last entry, which is
        // index 4 with five colours.
        int indextouse = this.colorIndex - 1;
        if(indextouse < 0)
        {
            indextouse = this.skullColors.Length - 1;
        }
        CameraColorChanger c = this.cameraG.AddComponent<CameraColorChanger>();
        c.startFromOriginalColor = true;
        // The second colour is the same colour with every channel, alpha included, halved.
        c.colors = new Color[] { this.skullColors[indextouse], this.skullColors[indextouse]*0.5f };
        c.completeDuration = 0.1337f;
    }

    public void ShowTriangles()
    {
        // Enables every renderer, so triangle and heart shapes show together. This undoes the
        // filtering done by the two Set methods.
        Renderer[] rends = this.triangles.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            r.enabled = true;
        }
    }

    public void ShowFCKFONTTEXT()
    {
        this.fck_font.ShowCurrentText();
    }

    public void Flash()
    {
        CameraFlash.instance.FlashToggle();
        this.CameraShake();
    }

    public void FlashSilhouette()
    {
        // These flags stay set on the shared CameraFlash. Later Flash calls, which set no flags,
        // keep them until FlashToBlack or FlashHard overwrites them.
        CameraFlash.instance.SetSilhouetteLightning();
        CameraFlash.instance.onlyAffectSilhouetteLightSources = true;
        CameraFlash.instance.affectLightSources = true;
        CameraFlash.instance.FlashToggle();
        this.CameraShake();
    }
    

    public void CameraShake()
    {
        CameraShaker.instance.ShakeToggle();
    }

    public void OpenJaw()
    {
        // These three values stay set on the shared shaker, so every later CameraShake from the
        // flash methods uses them too.
        CameraShaker.instance.shakeStartDuration = 2.5f;
        CameraShaker.instance.shakeDuration = 5.0f;
        CameraShaker.instance.shakeAmount = 0.0035f;
        CameraShake();
    }
    public void LookTowardsSkull()
    {
        // GetComponentInParent checks the main camera's own object first, then its ancestors.
        Camera.main.gameObject.GetComponentInParent<LookTowards>().lookTowards = true;
    }

    public void FlashToBlack()
    {
        CameraFlash.instance.affectLightSources = false;
        CameraFlash.instance.onlyAffectSilhouetteLightSources = false;
        // startColor stays black on the shared instance after this call.
        CameraFlash.instance.startColor = Color.black;
        CameraFlash.instance.ForceFlash(0.25f);
        this.CameraShake();
    }

    public void FlashHard()
    {
        CameraFlash.instance.affectLightSources = true;
        CameraFlash.instance.onlyAffectSilhouetteLightSources = false;
        CameraFlash.instance.FlashToggle();
        this.CameraShake();
    }

    public void FlashHardest()
    {
        CameraFlash.instance.affectLightSources = true;
        CameraFlash.instance.onlyAffectSilhouetteLightSources = false;
        // Same flags as FlashHard, but it calls ForceFlash(15) instead of FlashToggle.
        CameraFlash.instance.ForceFlash(15);
        this.CameraShake();
    }

    private void Update()
    {
        
    }
}
