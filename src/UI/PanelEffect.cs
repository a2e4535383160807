/*
 * Plays the show and hide animations of a Panel with DOTween. InitView must run first: it stores
 * the panel that every other method dereferences, sets the starting scale or alpha for the panel's
 * showEffect, and deactivates the panel. SlideIn activates the panel and tweens it to the given
 * anchored position from a zero scale, a fixed offset or a screen-sized offset, then reports
 * through OnOpenFinish. SlideOut tweens the panel away according to hideEffect, reports through
 * OnCloseFinish and deactivates it. The short slide effects also fade the panel's alpha through a
 * coroutine that shares the alpha field, and both tweens and fade keep running when Time.timeScale
 * is zero.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

namespace BraraNex.UI
{
    public class PanelEffect : MonoBehaviour
    {
        /// <summary>
        /// Panel being animated. It is null until InitView is called, so SlideIn, SlideOut and the
        /// completion callbacks depend on that call coming first.
        /// </summary>
        private Panel self;
        /// <summary>
        /// Current fade value. InitView, SlideIn and SlidePrepare write it, and the UpdateAlpha
        /// coroutine steps it and copies it to the panel on each step.
        /// </summary>
        private float alpha;

        /// <summary>
        /// Distance, in anchored-position units, that the short slide effects start from or travel;
        /// x is used for horizontal slides and y for vertical ones.
        /// </summary>
        private readonly Vector2 effectOffsetValue = new Vector2(200, 200);

        /// <summary>
        /// Durations copied from AppConst when the component is created, 0.5 s each with the values
        /// shown.
        /// </summary>
        private readonly float in_time = AppConst.panel_showTime;
        private readonly float out_time = AppConst.panel_hideTime;

        /// <summary>
        /// Puts the panel into its pre-show state for showEffect. Zoom starts at zero scale, the
        /// short and full-screen slides start transparent, and any other value leaves scale one and
        /// alpha one.
        /// </summary>
        public void InitView(Panel panel)
        {
            self = panel;
            Vector3 scale = Vector3.one;
            alpha = 1;
            switch (self.showEffect)
            {
                case PanelEffectType.zoom:
                    scale = Vector3.zero;
                    break;
                case PanelEffectType.slide_left:
                case PanelEffectType.slide_right:
                case PanelEffectType.slide_up:
                case PanelEffectType.slide_down:
                case PanelEffectType.slide_random:
                case PanelEffectType.slide_left_all:
                case PanelEffectType.slide_right_all:
                case PanelEffectType.slide_up_all:
                case PanelEffectType.slide_down_all:
                case PanelEffectType.slide_random_all:
                    alpha = 0;
                    break;
            }
            self.rectTransform.localScale = scale;
            self.alpha = alpha;
            // The panel is left inactive so it stays hidden until SlideIn activates it.
            self.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the panel at the given anchored position using showEffect, and each tween ends
        /// with OpenComplete. If showEffect matches none of the cases, the panel is only activated
        /// at alpha one, no tween runs, and OnOpenFinish is not reached from here.
        /// </summary>
        public void SlideIn(Vector2 position)
        {
            // Alpha goes to full first so that zoom and full-screen slides are visible at once,
            // even though InitView made the full-screen slides transparent. The short slides then
            // reset it to zero in SlidePrepare.
            alpha = 1;
            self.alpha = alpha;
            self.gameObject.SetActive(true);
            switch (self.showEffect)
            {
                // Zoom places the panel at the target position at zero scale and grows it to one.
                // Ease.OutBack overshoots past full size before it settles.
                case PanelEffectType.zoom:
                    self.rectTransform.localScale = Vector3.zero;
                    self.rectTransform.anchoredPosition = position;
                    self.rectTransform.DOScale(1, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_left:
                    // Starts the fade-in coroutine, which runs alongside the movement tween.
                    SlidePrepare(true);
                    self.rectTransform.localScale = Vector3.one;
                    // Starts one offset to the left of the target. For position (50, 0), the panel
                    // starts at (-150, 0) and tweens x back to 50.
                    self.rectTransform.anchoredPosition = new Vector2(position.x - effectOffsetValue.x, position.y);
                    self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_right:
                    SlidePrepare(true);
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x + effectOffsetValue.x, position.y);
                    self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_up:
                    SlidePrepare(true);
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x, position.y + effectOffsetValue.y);
                    self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_down:
                    SlidePrepare(true);
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x, position.y - effectOffsetValue.y);
                    self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_random:
                    SlidePrepare(true);
                    self.rectTransform.localScale = Vector3.one;
                    // Random.Range with ints excludes the upper bound, so index is 0 to 3: the
                    // panel enters from below, above, left or right.
                    int index = UnityEngine.Random.Range(0, 4);
                    switch (index)
                    {
                        case 0:
                            self.rectTransform.anchoredPosition = new Vector2(position.x, position.y - effectOffsetValue.y);
                            self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                        case 1:
                            self.rectTransform.anchoredPosition = new Vector2(position.x, position.y + effectOffsetValue.y);
                            self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                        case 2:
                            self.rectTransform.anchoredPosition = new Vector2(position.x - effectOffsetValue.x, position.y);
                            self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                        case 3:
                            self.rectTransform.anchoredPosition = new Vector2(position.x + effectOffsetValue.x, position.y);
                            self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                    }
                    break;
                // Full-screen slides do not fade. They start a whole Screen.width or Screen.height
                // away, measured in pixels, instead of using the fixed offset.
                case PanelEffectType.slide_left_all:
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x - Screen.width, position.y);
                    self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_right_all:
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x + Screen.width, position.y);
                    self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_up_all:
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x, position.y + Screen.height);
                    self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_down_all:
                    self.rectTransform.localScale = Vector3.one;
                    self.rectTransform.anchoredPosition = new Vector2(position.x, position.y - Screen.height);
                    self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_random_all:
                    self.rectTransform.localScale = Vector3.one;
                    // Same 0 to 3 draw as slide_random, but with full-screen distances.
                    int index2 = UnityEngine.Random.Range(0, 4);
                    switch (index2)
                    {
                        case 0:
                            self.rectTransform.anchoredPosition = new Vector2(position.x, position.y - Screen.height);
                            self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                        case 1:
                            self.rectTransform.anchoredPosition = new Vector2(position.x, position.y + Screen.height);
                            self.rectTransform.DOAnchorPosY(position.y, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                        case 2:
                            self.rectTransform.anchoredPosition = new Vector2(position.x - Screen.width, position.y);
                            self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                        case 3:
                            self.rectTransform.anchoredPosition = new Vector2(position.x + Screen.width, position.y);
                            self.rectTransform.DOAnchorPosX(position.x, in_time).SetEase(Ease.OutBack).OnComplete(OpenComplete).SetUpdate(true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the panel. With a zoom hide, the panel shrinks toward the anchored origin (0, 0).
        /// </summary>
        public void SlideOut()
        {
            SlideOut(Vector2.zero);
        }

        /// <summary>
        /// Hides the panel using hideEffect. Only the zoom case uses position; the slide cases move
        /// relative to the panel's current anchored position, so a panel at x = 50 that hides with
        /// slide_left ends at x = -150. If hideEffect matches no case, nothing runs and the panel
        /// stays active.
        /// </summary>
        public void SlideOut(Vector2 position)
        {
            float destination;
            switch (self.hideEffect)
            {
                case PanelEffectType.zoom:
                    // Zoom moves to position and scales to zero in parallel, each tween taking
                    // half of out_time (0.25 s with the values shown). Only the scale tween
                    // carries CloseComplete, and the two end together. Ease.InBack pulls slightly
                    // the opposite way before moving.
                    self.rectTransform.DOAnchorPos(position, out_time * 0.5f).SetEase(Ease.InBack)
                        .SetUpdate(true);
                    self.rectTransform.DOScale(0, out_time * 0.5f).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_left:
                    // Starts the fade-out coroutine while the panel moves away.
                    SlidePrepare(false);
                    destination = self.rectTransform.anchoredPosition.x - effectOffsetValue.x;
                    self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_right:
                    SlidePrepare(false);
                    destination = self.rectTransform.anchoredPosition.x + effectOffsetValue.x;
                    self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_up:
                    SlidePrepare(false);
                    destination = self.rectTransform.anchoredPosition.y + effectOffsetValue.y;
                    self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_down:
                    SlidePrepare(false);
                    destination = self.rectTransform.anchoredPosition.y - effectOffsetValue.y;
                    self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_random:
                    SlidePrepare(false);
                    // This draw is independent of the one made in SlideIn, so a panel may leave in
                    // a different direction from the one it entered by.
                    int index = UnityEngine.Random.Range(0, 4);
                    switch (index)
                    {
                        case 0:
                            destination = self.rectTransform.anchoredPosition.y - effectOffsetValue.y;
                            self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                        case 1:
                            destination = self.rectTransform.anchoredPosition.y + effectOffsetValue.y;
                            self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                        case 2:
                            destination = self.rectTransform.anchoredPosition.x - effectOffsetValue.x;
                            self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                        case 3:
                            destination = self.rectTransform.anchoredPosition.x + effectOffsetValue.x;
                            self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                    }
                    break;
                case PanelEffectType.slide_left_all:
                    destination = self.rectTransform.anchoredPosition.x - Screen.width;
                    self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_right_all:
                    destination = self.rectTransform.anchoredPosition.x + Screen.width;
                    self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_up_all:
                    destination = self.rectTransform.anchoredPosition.y + Screen.height;
                    self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_down_all:
                    destination = self.rectTransform.anchoredPosition.y - Screen.height;
                    self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                    break;
                case PanelEffectType.slide_random_all:
                    // The index-to-direction mapping here differs from SlideIn's, but each value
                    // still picks one of the four full-screen directions.
                    int index2 = UnityEngine.Random.Range(0, 4);
                    switch (index2)
                    {
                        case 0:
                            destination = self.rectTransform.anchoredPosition.y + Screen.height;
                            self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                        case 1:
                            destination = self.rectTransform.anchoredPosition.y - Screen.height;
                            self.rectTransform.DOAnchorPosY(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                        case 2:
                            destination = self.rectTransform.anchoredPosition.x + Screen.width;
                            self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                        case 3:
                            destination = self.rectTransform.anchoredPosition.x - Screen.width;
                            self.rectTransform.DOAnchorPosX(destination, out_time).SetEase(Ease.InBack).OnComplete(CloseComplete).SetUpdate(true);
                            break;
                    }
                    break;
            }
        }


        /// <summary>
        /// Sets the starting fade value and launches UpdateAlpha. When showing, the zero is pushed
        /// to the panel at once, so it does not flash at the full alpha that SlideIn just applied.
        /// </summary>
        private void SlidePrepare(bool panel_in)
        {
            if (panel_in)
            {
                alpha = 0;
                self.alpha = alpha;
            }
            else
            {
                // Hiding starts above one and does not push that value to the panel yet. The first
                // five steps (1.4 down to 1.0) keep the value at or above full, so the drop below
                // one begins about 0.1 s in. Zero is reached after about fifteen steps, roughly
                // 0.3 s, which falls inside the 0.5 s move.
                alpha = 1.5f;
            }
            StartCoroutine(UpdateAlpha(panel_in));
        }

        /// <summary>
        /// Steps alpha by 0.1 every 0.02 s of real time and copies each value to the panel. It
        /// stops once alpha reaches one when showing or zero when hiding. A fade-in from zero takes
        /// about ten steps, roughly 0.2 s. The loop stops only after crossing its bound, so the
        /// last value can end slightly past it.
        /// </summary>
        private IEnumerator UpdateAlpha(bool panel_in)
        {
            while ((panel_in && alpha < 1) || (!panel_in && alpha > 0))
            {
                // Each step waits before it changes alpha, so the first change lands 0.02 s after
                // the start. WaitForSecondsRealtime ignores Time.timeScale, matching the tweens'
                // SetUpdate(true).
                yield return new WaitForSecondsRealtime(0.02f);
                if (panel_in)
                {
                    alpha += 0.1f;
                }
                else
                {
                    alpha -= 0.1f;
                }
                self.alpha = alpha;
            }
        }

        /// <summary>
        /// Callback on every show tween; it tells the panel that opening has finished.
        /// </summary>
        private void OpenComplete()
        {
            self.OnOpenFinish();
        }

        /// <summary>
        /// Callback on every hide tween. OnCloseFinish runs while the panel is still active, and
        /// then the panel is deactivated so the next SlideIn starts from a hidden panel.
        /// </summary>
        private void CloseComplete()
        {
            self.OnCloseFinish();
            self.gameObject.SetActive(false);
        }
    }
}
