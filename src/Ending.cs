/*
 * Shows a sprite that fades from transparent to opaque over five seconds on its first active
 * frame, then waits for a space key press, a new touch or a left click and fades it out over one
 * second. Update drives the sequence through three flags: disp starts the fade-in once, view is
 * set by FadeIn when the sprite is fully shown, and close stops the input check and keeps the
 * fade-out from starting twice. FadeOut deactivates the object and clears the flags, so
 * reactivating it replays the whole sequence.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour {
    SmoothMoves.Sprite sprite;
    bool disp;
    bool view;
    bool close;

	public void Awake() {
        sprite = this.gameObject.GetComponent<SmoothMoves.Sprite>();
        disp = false;
        view = false;
        close = false;

        // Starting fully transparent keeps the sprite hidden until the first Update begins the
        // fade-in.
        if (sprite) {
            sprite.SetColor(Color.clear);
        }
	}
	
	public void Update () {
        if (!disp) {
            disp = true;
            StartCoroutine(FadeIn(5.0f));
        } else if (view) {
            if (!close) {
                if (Input.GetKeyDown("space")) {
                    close = true;
                }
                if (Input.touchCount > 0) {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) {
                        close = true;
                    }
                }
                if (Input.GetMouseButtonDown(0)) {
                    close = true;
                }

                if (close) {
                    StartCoroutine(FadeOut(1.0f));
                }
            }
        }
	}

    protected IEnumerator FadeIn(float term = 1.0f) {
        view = false;

        float time = 0.0f;
        do {
            time += Time.deltaTime;
            // Alpha rises linearly with elapsed time; with term 5, after 2.5 seconds it is 0.5.
            float alpha = time / term;
            if (alpha > 1.0f) {
                alpha = 1.0f;
            }

            Color trg = Color.white;
            trg.a = alpha;
            sprite.SetColor(trg);

            yield return new WaitForEndOfFrame();
        } while (time < term);
        sprite.SetColor(Color.white);

        view = true;
    }

    protected IEnumerator FadeOut(float term = 1.0f) {
        float time = term;
        do {
            time -= Time.deltaTime;
            float alpha = time / term;
            if (alpha < 0.0f) {
                alpha = 0.0f;
            }

            Color trg = Color.white;
            trg.a = alpha;
            sprite.SetColor(trg);

            yield return new WaitForEndOfFrame();
        } while (time > 0.0f);

        this.gameObject.SetActive(false);
        disp = false;
        view = false;
        close = false;
    }
}
