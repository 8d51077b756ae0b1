using UnityEngine;
using UnityEngine.UI;
using ZalroTor.License;
using ZalroTor.License.LicenseWindow;
using static Scenes.SceneBuilder;

namespace Scenes
{
    /// <summary>
    /// The start: the licence gate (agreement, key entry, popups), a Deactivate button and the
    /// project-type panel that the gate's "LoadScene" trigger shows.
    /// </summary>
    public static class FirstScene
    {
        public static void Build()
        {
            // Registers the popup prefabs first, so they can be loaded as soon as any window here
            // asks for one.
            Popups.Register();
            var canvas = Canvas();
            var modal = Add<Image>(canvas, "ModalImage");

            // The agreement, key and project-type windows start inactive; animator triggers show
            // and hide them.
            var agreement = Child(canvas, "Agreement", false);
            var agreementWnd = agreement.AddComponent<AgreementWnd>();
            var agreementAnim = agreement.AddComponent<Animator>();
            agreementAnim.OnTrigger("HideLicense", agreementWnd.HideObject);
            Label(agreement, "Title", "License Agreement");
            Label(agreement, "Text", "Please read the license agreement. To use the application you must accept it.");
            var agree = Toggle(agreement, "Agree", "I accept the license agreement", on => agreementWnd.OnToggle());
            var agreementNext = Button(agreement, "Next", "Next", agreementWnd.OnNextClick);
            // Next starts disabled; the window receives the toggle's changes and holds this button
            // as _nextBtn.
            agreementNext.interactable = false;
            Button(agreement, "Cancel", "Cancel", agreementWnd.OnCancelClick);
            // SetField goes by name, so these strings must match the window's private field names
            // exactly.
            SetField(agreementWnd, "_anim", agreementAnim);
            SetField(agreementWnd, "_agreeToggle", agree);
            SetField(agreementWnd, "_nextBtn", agreementNext);

            var keyWindow = Child(canvas, "LicenseKey", false);
            var keyWnd = keyWindow.AddComponent<InputKeyWnd>();
            var keyAnim = keyWindow.AddComponent<Animator>();
            keyAnim.OnTrigger("ShowLicenseKey", keyWnd.ShowObject);
            keyAnim.OnTrigger("HideLicenseKey", keyWnd.HideObject);
            Label(keyWindow, "Title", "Enter your license key");
            var key = Input(keyWindow, "Key");
            Button(keyWindow, "Next", "Next", keyWnd.OnNextClick);
            Button(keyWindow, "Cancel", "Cancel", keyWnd.OnCancelClick);
            SetField(keyWnd, "_anim", keyAnim);
            SetField(keyWnd, "_keyText", key);

            var projectType = Child(canvas, "ProjectType", false);
            var projectTypeController = projectType.AddComponent<ProjectTypeController>();
            Label(projectType, "Title", "Choose the project type");
            Button(projectType, "Wizard", "Wizard", projectTypeController.EnableWizard);
            Button(projectType, "Advanced", "Advanced", projectTypeController.EnableAdvanced);
            // Hidden until needed; its slider runs from 0 to 1 and its title starts empty.
            var loading = Child(projectType, "Loading", false);
            projectTypeController.LoadingPanel = loading;
            projectTypeController.Title = Label(loading, "Title", "");
            projectTypeController.LoadingSlider = Slider(loading, "Progress", 0, 1);

            // Only the gate starts active; its "LoadScene" trigger is what reveals the
            // project-type panel.
            var gate = Child(canvas, "License");
            var licenseController = gate.AddComponent<ZalroTor.License.LicenseWindow.LicenseController>();
            var gateAnim = gate.AddComponent<Animator>();
            gateAnim.OnTrigger("LoadScene", () => projectType.SetActive(true));
            SetField(licenseController, "_anim", gateAnim);
            SetField(licenseController, "_agreementWindow", agreementWnd);
            SetField(licenseController, "_inputKeyWindow", keyWnd);
            SetField(licenseController, "_modalImage", modal);
            SetField(licenseController, "_licenseManager", gate.AddComponent<LicenseManager>());
            // Placed on the canvas itself, so it sits outside every window.
            Button(canvas, "Deactivate", "Deactivate license", licenseController.DeactivateLicenseButtonClick);

            // Activated last, after every field above is wired.
            canvas.SetActive(true);
        }
    }
}
