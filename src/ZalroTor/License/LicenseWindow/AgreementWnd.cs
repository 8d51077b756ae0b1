/*
 * Drives the license agreement panel. The Next button is enabled only while the agree toggle is
 * on. Next or Return records agreement, plays the hide animation and moves on; Cancel or Escape
 * hides the panel and closes. Callers supply the three delegates, whose getters are private so
 * only this window can invoke them, and each is asserted non-null before use.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace ZalroTor.License.LicenseWindow
{
    public class AgreementWnd : MonoBehaviour
    {
        [SerializeField] 
        private Animator _anim;

        [SerializeField]
        private Toggle _agreeToggle;

        [SerializeField]
        private Button _nextBtn;

        public Action OnLicenseAgreeDelegate
        {
            private get;
            set;
        }

        public Action OnNextDelegate
        {
            private get;
            set;
        }

        public Action OnCloseDelegate
        {
            private get;
            set;
        }

        [UsedImplicitly]
        public void OnToggle()
        {
            _nextBtn.interactable = _agreeToggle.isOn;
        }

        [UsedImplicitly]
        public void OnNextClick()
        {
            // Agreement is reported before the hide animation starts, and the next step is invoked
            // last.
            Debug.Assert(OnLicenseAgreeDelegate != null, "onLicenseAgreeDelegate != null");
            OnLicenseAgreeDelegate();
            HideWindow();
            Debug.Assert(OnNextDelegate != null, "onNextDelegate != null");
            OnNextDelegate();
        }

        [UsedImplicitly]
        public void OnCancelClick()
        {
            HideWindow();
            Debug.Assert(OnCloseDelegate != null, "onCloseDelegate != null");
            OnCloseDelegate();
        }

        [UsedImplicitly]
        public void HideObject()
        {
            // Deactivates the panel; ShowWindow reactivates it before triggering the show
            // animation.
            gameObject.SetActive(false);
        }

        public void ShowWindow()
        {
            gameObject.SetActive(true);
            _anim.SetTrigger("ShowLicense");
        }

        public void HideWindow()
        {
            _anim.SetTrigger("HideLicense");
        }

        public void OnEscKeyCode()
        {
            OnCancelClick();
         }
            
        public void OnReturnKeyCode()
        {
            if (_agreeToggle.isOn)
            {
                OnNextClick();
            }   
        }
    }
}
