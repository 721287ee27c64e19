/*
 * Shows a stage title prefab loaded from Resources for four seconds: it fades in over half a
 * second, stays opaque, then fades out over the last half second and is destroyed. DispStart
 * creates the title fully transparent, Update drives the timing from count, and IsBusy reports
 * whether a title is still shown. Unused assets are unloaded once per title during the opaque
 * phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageInfo : MonoBehaviour {
    private const float dispTime = 4.0f;
    private const float dispFadeTime = 0.5f;

    [SerializeField]
    private List<string> stageList;
    private float count;
    private GameObject current;
    private bool unload;

    public void Setup() {
        current = null;
        gameObject.SetActive(true);
    }

    public void Update() {
        if (current != null) {
            count += Time.deltaTime;
            UnityEngine.UI.MaskableGraphic[] gArray = current.GetComponentsInChildren<UnityEngine.UI.MaskableGraphic>();
            // Fade-in: at count 0.25 alpha is 0.25 / 0.5 = 0.5.
            if (count < dispFadeTime) {
                foreach (UnityEngine.UI.MaskableGraphic g in gArray) {
                    g.color = new Color(1.0f, 1.0f, 1.0f, count / dispFadeTime);
                }
            } else if (count < (dispTime - dispFadeTime)) {
                foreach (UnityEngine.UI.MaskableGraphic g in gArray) {
                    g.color = Color.white;
                }

                // 表示が終わったらアンロードする.
                if (unload) {
                    unload = false;
                    StartCoroutine(UnloadUnusedAssets());
                }
            } else if (count > dispTime) {
                Object.Destroy(current);
                current = null;
            } else {
                // Fade-out from 3.5 to 4 seconds: at 3.75 alpha is (4 - 3.75) / 0.5 = 0.5.
                foreach (UnityEngine.UI.MaskableGraphic g in gArray) {
                    g.color = new Color(1.0f, 1.0f, 1.0f, (dispTime - count) / dispFadeTime);
                }
            }
        }
    }

    public void DispStart(int stage) {
        unload = true;

        count = 0;
        // Stage numbers wrap around the list: with 3 titles, stage 4 shows title 1.
        stage = stage % stageList.Count;
        current = (GameObject)Instantiate(Resources.Load(stageList[stage]));
        current.transform.SetParent(transform, false);
        // Inactive children are included here, while Update only recolours active ones.
        UnityEngine.UI.MaskableGraphic[] gArray = current.GetComponentsInChildren<UnityEngine.UI.MaskableGraphic>(true);
        foreach (UnityEngine.UI.MaskableGraphic g in gArray) {
            g.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
    }

    public bool IsBusy() {
        return (current != null);
    }

    protected IEnumerator UnloadUnusedAssets() {
        AsyncOperation async = Resources.UnloadUnusedAssets();
        yield return async;
    }
}
