using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Common.Managers.States.UI;
using Common.Managers.Audio;

namespace States
{
    // RateUsStateConnector
    public class RateUsStateConnector : UIConnector
    {
        // Description:
        //     Represents delegate for Apply button clicked event.
        public delegate void OnButtonClicked();
		public delegate void OnApplyButtonClicked(int starNo);

        // Description:
        //     Assign button reference ot it in editor.
        public Image[] stars;
        public Button applyButton;
        public Button returnButton;
        public Button soundOnOffButton;

        public OnApplyButtonClicked onApplyButtonClicked;
		public OnButtonClicked onReturnButtonClicked;
		public OnButtonClicked onSoundOnOffButtonClicked;

		/// <summary>
		/// The rating sent on apply. It starts at 1, so applying without dragging reports 1.
		/// </summary>
		int starNo = 1;

		/// <summary>
		/// How many stars were lit on the last frame the pointer was held. Only a star beyond them
		/// is animated, so a held star's tweens run once instead of restarting from its shifted place.
		/// </summary>
		int litStars;

		/// <summary>
		/// Each star's place before any tween moves it. A star lit again slides in to it, and the
		/// rating is measured from star 0's.
		/// </summary>
		Vector3[] starLocalPositions;

        void Awake ()
        {
            // Indexes stars 0–4. An array shorter than five throws here.
            AssertNotNull(new UnityEngine.Object[] { stars[0], stars[1], stars[2], stars[3], stars[4], applyButton, returnButton, soundOnOffButton });
            starLocalPositions = Array.ConvertAll(stars, star => star.transform.localPosition);

            applyButton.onClick.AddListener(() =>
            {
                if(onApplyButtonClicked != null)
                {
                    onApplyButtonClicked(starNo);
                }
            });
            returnButton.onClick.AddListener(() =>
            {
                if(onReturnButtonClicked != null)
                {
                    onReturnButtonClicked();
                }
            });
            soundOnOffButton.onClick.AddListener(() =>
            {
                if(onSoundOnOffButtonClicked != null)
                {
                    onSoundOnOffButtonClicked();
                }
            });
        }

        /// <summary>
        /// Slides the star in from 20 units to the left and fades it from white. It punches the
        /// scale only at exactly unit scale, which excludes stars Update has shrunk to half.
        /// </summary>
        void AnimateStar (Image star)
        {
            int i = Array.IndexOf(stars, star);
            if (i < litStars)
            {
                return;
            }

            star.transform.localPosition = starLocalPositions[i];

            iTween.MoveFrom(star.gameObject, iTween.Hash("x", star.transform.position.x - 20, "time", 0.8f, "islocal", false, "easetype", "easeOutElastic"));
            iTween.ColorFrom(star.gameObject, iTween.Hash("color", Color.white, "time", 0.8f));

            if (star.transform.localScale == Vector3.one)
            {
                iTween.PunchScale(star.gameObject, iTween.Hash("amount", Vector3.one * 2, "time", 1.0f));
            }
        }

        // Update is called once per frame
        void Update () {

            // While the primary button or touch is held, the horizontal screen offset from star 0's
            // resting place sets the rating. The thresholds are 0, 40, 60, 105 and 140 px, and later
            // checks overwrite starNo. A 70 px offset gives 3. An offset of 0 or less leaves starNo
            // unchanged.
            if (Input.GetMouseButton(0))
            {
                // Requires a camera tagged MainCamera. Camera.main is null otherwise, and this
                // line throws.
                Vector3 v = Input.mousePosition - Camera.main.WorldToScreenPoint(stars[0].transform.parent.TransformPoint(starLocalPositions[0]));

                if (v.x > 0)
                {
                    AnimateStar(stars[0]);

                    starNo = 1;
                }

                if (v.x > 40)
                {
                    AnimateStar(stars[1]);

                    starNo = 2;
                }
                else
                {
                    // Stars below their threshold shrink to half size with a fixed tilt. Star 0 is
                    // never reset.
                    stars[1].transform.localScale = Vector3.one * 0.5f;
                    stars[1].transform.localRotation = Quaternion.Euler(0, 0, -17.24f);
                }

                if (v.x > 60)
                {
                    AnimateStar(stars[2]);

                    starNo = 3;
                }
                else
                {
                    stars[2].transform.localScale = Vector3.one * 0.5f;
                    stars[2].transform.localRotation = Quaternion.Euler(0, 0, -41.01f);
                }

                if (v.x > 105)
                {
                    AnimateStar(stars[3]);

                    starNo = 4;
                }
                else
                {
                    stars[3].transform.localScale = Vector3.one * 0.5f;
                    stars[3].transform.localRotation = Quaternion.Euler(0, 0, -17.24f);
                }

                if (v.x > 140)
                {
                    AnimateStar(stars[4]);

                    starNo = 5;
                }
                else
                {
                    stars[4].transform.localScale = Vector3.one * 0.5f;
                }

                litStars = v.x > 0 ? starNo : 0;
            }
        }
    }
}
