/*
 * Shows an animated drawing hint. Start builds a Vectrosity spline through the pos transforms;
 * Draw fades in a finger, then loops: it grows the line with the finger at its tip, erases it from
 * the tail, clears it and slides the finger back. Stop ends the loop, fades the finger out and
 * hides the line. Start must run before Draw, which draws the spline made there.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using System.Collections.Generic;

public class TutorialLine : MonoBehaviour
{
    public Texture balls;
    public SpriteRenderer finger;
    public Transform fingerRoot;
    VectorLine spline;
    public Transform[] pos;

    int segments = 30;
    int endIndex;
    int startIndex;
    bool active;
    public List<Vector3> splinePoints = new List<Vector3>();
    // Use this for initialization
    void Start()
    {
        // Width scales with screen height against 570 pixels: a 1140 pixel tall screen gives a 32
        // pixel line.
        float heightRatio = Screen.height / 570f;
        float lineWidth = 16 * heightRatio;

        // splinePoints keeps its Inspector length, and each entry takes the matching pos position,
        // so pos needs at least as many entries.
        for (int i = 0; i < splinePoints.Count; i++)
        {
            splinePoints[i] = pos[i].position;
        }

        spline = new VectorLine("Spline", new List<Vector3>(segments + 1), balls, lineWidth, LineType.Continuous);
        // The spline is cut into 30 segments, the range the index loops below step through.
        spline.MakeSpline(splinePoints.ToArray(), segments, false);
        spline.color = Color.white;
        spline.textureScale = 1f;
    }

    public void Draw()
    {
        StartCoroutine("_Draw");
    }

    IEnumerator _Draw()
    {
        endIndex = 0;
        startIndex = 0;
        active = true;
        fingerRoot.gameObject.SetActive(true);

        Color col;
        col = finger.color;
        col.a = 0;
        finger.color = col;
        // Alpha rises 2 per second, fading the finger in over about half a second.
        while (finger.color.a < 1)
        {
            col.a += Time.deltaTime * 2;
            finger.color = col;
            yield return null;
        }

        while (active)
        {
            while (endIndex < segments)
            {
                endIndex++;
                spline.drawEnd = endIndex;
                // Once the end reaches 15 the start advances with it, so the visible part stays 14
                // segments long: at endIndex 20 it runs from 6 to 20.
                if (endIndex >= 15)
                {
                    startIndex++;
                    spline.drawStart = startIndex;
                }
                spline.Draw();
                // The finger follows the newest drawn point.
                fingerRoot.transform.position = spline.points3[endIndex];
                yield return new WaitForSeconds(0.02f);
            }

           // With the end at 30, the start catches up and erases the line from its tail.
           while (startIndex < segments)
            {
                startIndex++;
                spline.drawStart = startIndex;
                spline.Draw();
                yield return new WaitForSeconds(0.02f);
            }

            spline.drawEnd = endIndex = spline.drawStart = startIndex = 0;
            spline.Draw();

            //return to startpos
            float t = 0f;
            while (t < 1f)
            {
                // splinePoints[6] is used as the end point, so the list needs at least 7 entries;
                // t rises 2 per second, so the return takes about half a second.
                fingerRoot.transform.position = Vector3.Lerp(splinePoints[6], splinePoints[0], Mathf.SmoothStep(0, 1, t));
                t += (Time.deltaTime * 2);
                yield return null;
            }
        }
    }

    public void Stop()
    {
        // Stopping by name works because _Draw was started by name.
        StopCoroutine("_Draw");
        StartCoroutine("FadeFinger");
        spline.active = false;
        fingerRoot.transform.Find("DrawMe").gameObject.SetActive(false);
    }

    IEnumerator FadeFinger()
    {
        Color col = finger.color;
        while (col.a > 0)
        {
            col.a -= Time.deltaTime*2;
            finger.color = col;
            yield return null;
        }
        // Disabling the renderer keeps the finger hidden even though alpha can end just below
        // zero.
        finger.enabled = false;

    }
}
