/*
 * Drives a scrollable waveform timeline for an audio clip. It keeps a scrollbar, a progression bar
 * and the player's playback time in step, converts between timeline x positions and clip time,
 * maps vertical positions to zones, and places obstacle objects where the user clicks or touches.
 * initialize sizes the data rect from the clip length, and the position-to-time methods depend on
 * that width. Update syncs every frame: in play mode playback drives the scrollbar, otherwise the
 * scrollbar drives playback time. OnClick and pointerUp share clickCreatedDO and timeElapsed, so
 * an object spawned by a click is kept or destroyed when the pointer is released.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Scrollbar))]
class SoundWaveform : MonoBehaviour
{
    public RectTransform rectCanvas;
    public RectTransform data;
    public WaveformGenerator waveformGenerator;
    public AudioSource musicPlayer;
    private bool loaded = false;
    private Scrollbar scroll;
    private bool playMode = false;

    public CreatorUI ui;
    public Scrollbar progressionBar;
    /// <summary>
    /// Seconds added to a time before mapping it to x, so time 0 sits slightly right of the
    /// timeline's left edge.
    /// </summary>
    private float timeGap = 2.5f;

    private float timeElapsed = 0f;
    /// <summary>
    /// Most recent object spawned by OnClick, waiting for pointerUp to decide whether to keep it.
    /// </summary>
    private DraggableObject clickCreatedDO;

    void Awake()
    {
        this.scroll = GetComponent<Scrollbar>();
    }

    public void initialize()
    {
        waveformGenerator.GenerateWaveform();
        float paddingLength = 1000;
        // 1000 units stand for displayedDuration seconds, so the width covers length +
        // displayedDuration seconds. For example, with displayedDuration 10 and length 60 the
        // width is 100 * 60 + 1000 = 7000, which is 100 units per second.
        data.sizeDelta = new Vector2(paddingLength/waveformGenerator.displayedDuration * musicPlayer.clip.length + paddingLength, data.sizeDelta.y);
        this.loaded = true;
    }

    void Update()
    {
        // Exits early without a clip, which also avoids dividing by clip.length below.
        if (musicPlayer.clip == null)
        {
            return;
        }

        // When playback stops in play mode, such as at the clip's end, toggling back pauses the
        // player and re-enables the scrollbar.
        if (playMode && !musicPlayer.isPlaying)
        {
            switchToPlayMode();
        }

        if (this.playMode)
        {
            scroll.value = musicPlayer.time / musicPlayer.clip.length;
        }
        else
        {
            // Caps only the upper bound; the Clamp01 on the next line also keeps the derived time
            // from going below 0.
            scroll.value = scroll.value > 1f ? 1f : scroll.value;
            musicPlayer.time = Mathf.Clamp01(scroll.value) * musicPlayer.clip.length;
        }
        progressionBar.value = scroll.value;

        // The hold timer only runs while a click-created object waits for release.
        if (clickCreatedDO != null)
            timeElapsed += Time.deltaTime;
    }

    public void progressionBarChanged()
    {
        if (!playMode)
            scroll.value = progressionBar.value;
        ui.squareSizePanel.SetActive(false);
        ui.circleSizePanel.SetActive(false);
    }

    public float getXPositionByTime(float time)
    {
        // Inverse of getTimeByPosition. With length 60, displayed 10 and width 7000, time 10 maps
        // to 12.5 / 70 * 7000 = 1250, and 1250 maps back to 1250 / 7000 * 70 - 2.5 = 10.
        return (time + timeGap) / (this.musicPlayer.clip.length + this.waveformGenerator.displayedDuration) * this.data.sizeDelta.x;
    }

    public float getTimeByPosition(float posX)
    {
        return posX / this.data.sizeDelta.x * (this.musicPlayer.clip.length + this.waveformGenerator.displayedDuration) - timeGap;
    }

    public int nbZone(float objy)
    {
            // A zone unit is a tenth of the scaled height, so ±5 units span the full height
            // centred on 0. A value exactly equal to ±oneZoneHeight matches no branch and falls
            // through to -1.
            float oneZoneHeight = this.data.rect.height * 0.1f * this.data.transform.localScale.y;
            if (objy > 5 * oneZoneHeight || objy < -5 * oneZoneHeight)
                return -1;
            if (objy > -oneZoneHeight && objy < oneZoneHeight)
                return 3;
            if (objy > 3 * oneZoneHeight)
                return 5;
            if (objy > oneZoneHeight)
                return 4;
            if (objy < -3 * oneZoneHeight)
                return 1;
            if (objy < -oneZoneHeight)
                return 2;
        return -1;
    }

    public float zonePositionF(float zone, float objHeightDiv2)
    {
        // The bottom is the centre y minus half the padded height, and each zone step is a fifth
        // of it. For example, with height 500, offset 0 and centre 300, zone 2 gives 50 + 2 * 100
        // = 250.
        return (this.data.transform.position.y - (this.getRealDataHeight() + objHeightDiv2) * 0.5f) + (zone * ((this.getRealDataHeight() + objHeightDiv2) * 0.2f));
    }

    public float ratioPosition(float posy, float objHeightDiv2)
    {
        // Inverse of zonePositionF: returns (posy - bottom) / step, so the centre line gives 2.5
        // and y 250 in the example above gives 2.
        return ((this.data.transform.position.y - (this.getRealDataHeight() + objHeightDiv2) * 0.5f - posy) / ((this.getRealDataHeight() + objHeightDiv2) * 0.2f)) * -1;
    }

    public bool loadingFinished()
    {
        return this.loaded;
    }
    
    public void switchToPlayMode()
    {
        if (playMode)
        {
            // Play and Pause run only once clip data has loaded, but the mode flag and scrollbar
            // interactivity flip either way.
            if (this.musicPlayer.clip.loadState == AudioDataLoadState.Loaded)
            {
                this.musicPlayer.Pause();
            }
            playMode = false;
            scroll.interactable = true;
        }
        else
        {
            if (this.musicPlayer.clip.loadState == AudioDataLoadState.Loaded)
            {
                this.musicPlayer.clip = this.musicPlayer.clip;
                this.musicPlayer.Play();
            }
            playMode = true;
            scroll.interactable = false;
        }
    }

    public float getRealDataHeight()
    {
        // Converts the rect height from canvas units into screen pixels by the ratio Screen.height
        // / canvas height.
        return data.rect.height * Screen.height / this.rectCanvas.rect.height;
    }

    public void pointerUp()
    {
        if (ui.isGDMode() && clickCreatedDO != null)
        {
            // A press held longer than 0.3 seconds discards the spawned object.
            if (timeElapsed > 0.3f)
            {
                GameObject.DestroyImmediate(clickCreatedDO.gameObject);
            }
            else
            {
                clickCreatedDO.gameObject.SetActive(true);
            }

            // Resetting both fields lets the next click start a fresh hold.
            timeElapsed = 0f;
            clickCreatedDO = null;
        }
    }

    public void OnClick()
    {
        if (ui.isGDMode())
        {
            List<Vector2> listOfPosition = new List<Vector2>();

            // With zero or one touch the mouse position is used; with several touches, one object
            // is spawned per touch.
            if (Input.touchCount < 2)
            {
                listOfPosition.Add(Input.mousePosition);
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    listOfPosition.Add(Input.GetTouch(i).position);
                }
            }

            for (int i = 0; i < listOfPosition.Count; i ++)
            {
                // Looking up an obstacle type missing from these maps throws KeyNotFoundException.
                Dictionary<ObstacleType, DraggableObject> SQUARECIRCLEMap = new Dictionary<ObstacleType, DraggableObject>(){
                    { ObstacleType.SQUARE, ui.prefabsSeqSquares[0] },
                    { ObstacleType.CIRCLE, ui.prefabsSeqCircles[0] },
                    { ObstacleType.TRIANGLE_UP, ui.prefabTriangleUp },
                    { ObstacleType.TRIANGLE_DOWN, ui.prefabTriangleDown },
                };
                Dictionary<ObstacleType, DraggableObject> SEBObstMap = new Dictionary<ObstacleType, DraggableObject>(){
                    { ObstacleType.SQUARE, ui.prefabSEBSquare },
                    { ObstacleType.CIRCLE, ui.prefabSEBCircle },
                    { ObstacleType.TRIANGLE_UP, ui.prefabSEBTriangleUp },
                    { ObstacleType.TRIANGLE_DOWN, ui.prefabSEBTriangleDown },
                };

                Dictionary<int, DraggableObject> SizeSquareObjMap = new Dictionary<int, DraggableObject>(){
                    { 1, ui.prefabsSeqSquares[0] },
                    { 2, ui.prefabsSeqSquares[1] },
                };

                Dictionary<int, DraggableObject> SizeCircleObjMap = new Dictionary<int, DraggableObject>(){
                    { 1, ui.prefabsSeqCircles[0] },
                    { 2, ui.prefabsSeqCircles[1] },
                    { 5, ui.prefabsSeqCircles[2] },
                };


                DraggableObject obj = null;
                // SEB mode ignores sizes. A square of size above 1 uses the second square prefab.
                // A circle of size 2 uses circle prefab 1, and any other size above 1 uses prefab
                // 2. Every other case uses the first prefab for its type.
                if (ui.isSEBMode())
                {
                    obj = GameObject.Instantiate(SEBObstMap[ui.getGDObstacleType()]);
                }
                else if (ui.getGDObstacleType() == ObstacleType.SQUARE && ui.getSquareSize() > 1)
                {
                    obj = GameObject.Instantiate(ui.prefabsSeqSquares[1]);
                    obj.eventObj.setSize(ui.getSquareSize());
                }
                else if (ui.getGDObstacleType() == ObstacleType.CIRCLE && ui.getCircleSize() > 1)
                {
                    obj = GameObject.Instantiate(ui.prefabsSeqCircles[ui.getCircleSize() == 2 ? 1 : 2]);
                    obj.eventObj.setSize(ui.getCircleSize());
                }
                else
                {
                    obj = GameObject.Instantiate(SQUARECIRCLEMap[ui.getGDObstacleType()]);
                }

                // Parenting with worldPositionStays false comes first, so the pointer position set
                // next is not altered by the reparenting.
                obj.transform.SetParent(ui.isSEBMode() ? ui.SEBZone.transform : ui.SEQZone.transform, false);
                obj.transform.position = listOfPosition[i];
                obj.eventType = ui.getGDEventType();
                obj.obstacleType = ui.getGDObstacleType();
                obj.eventObj.setType(ui.getGDEventType());
                obj.eventObj.setObstacleType(ui.getGDObstacleType());

                //If triangle, look at how far it is from the line, to rotate it well.
                if (obj.obstacleType == ObstacleType.TRIANGLE_UP)
                {
                    // A ratio above 2.5 means the object sits above the centre line, so an up
                    // triangle there is flipped to point down.
                    if (this.ratioPosition(obj.transform.position.y, 0) > 2.5f)
                    {
                        obj.obstacleType = ObstacleType.TRIANGLE_DOWN;
                        obj.eventObj.setObstacleType(ObstacleType.TRIANGLE_DOWN);
                        obj.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 180.0f);
                    }
                }
                else if (obj.obstacleType == ObstacleType.TRIANGLE_DOWN)
                {
                    if (this.ratioPosition(obj.transform.position.y, 0) < 2.5f)
                    {
                        obj.obstacleType = ObstacleType.TRIANGLE_UP;
                        obj.eventObj.setObstacleType(ObstacleType.TRIANGLE_UP);
                        obj.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 180.0f);
                    }
                }

                //If object is close to the skate, magnetize it
                if (Mathf.Abs(obj.transform.position.x - ui.skate.transform.position.x) <= 25)
                {
                    obj.transform.position = new Vector3(ui.skate.transform.position.x, obj.transform.position.y, obj.transform.position.z);
                }
                obj.setUpDragObj(false, false);

                // With several touches, only the last spawned object stays tracked for pointerUp.
                clickCreatedDO = obj;
                clickCreatedDO.gameObject.SetActive(true);
            }
        }
    }
}
