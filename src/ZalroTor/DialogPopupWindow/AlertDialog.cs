/*
 * Provides fluent builders for two popups: a dialog with two buttons and a message with one
 * button. A builder collects a title, a message and button labels with their actions. Show then
 * loads a prefab from Resources, instantiates it under the object tagged MainCanvas, brings it to
 * the front and passes the collected values to the view component on it. Show returns that view as
 * an IDisposable, so the caller can close the popup, or null when the prefab cannot be loaded.
 */
using System;

namespace ZalroTor.DialogPopupWindow
{
    public static class AlertDialog
    {
        /// <summary>
        /// Each call returns a new builder, so settings from one dialog never carry over into
        /// another.
        /// </summary>
        public static IAlertDialogBuilder ConstructYesNoAlert()
        {
            return new YesNoAlertDialogBuilder();
        }

        public static IAlertMessageBuilder ConstructMessageAlert()
        {
            return new OkAlertMessageBuilder();
        }
    }

    internal class YesNoAlertDialogBuilder : IAlertDialogBuilder
    {
        private const int FIRST_BUTTON_INDEX  = 0;
        private const int SECOND_BUTTON_INDEX = 1;

        private string _title;
        private string _message;
        /// <summary>
        /// The defaults give a Yes button and a No button with no-op actions, so a dialog shown
        /// without any Button call still has two labelled buttons.
        /// </summary>
        private ButtonData[] _buttons =
        {
            new ButtonData{name = "Yes", action = () => {}},
            new ButtonData{name = "No", action = () => {}}
        };

        /// <summary>
        /// The index selects the slot: 0 is the first button and 1 is the second. Any other index
        /// throws IndexOutOfRangeException from the array. A null action is stored as given.
        /// </summary>
        public IAlertDialogBuilder Button(int index, string name, Action action)
        {
            _buttons[index] = new ButtonData
            {
                name   = name,
                action = action
            };

            return this;
        }

        public IAlertDialogBuilder Message(string message)
        {
            _message = message;
            return this;
        }

        public IDisposable Show()
        {
            var prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/UI/DialogPopup");

            if (!prefab)
            {
                UnityEngine.Debug.LogError("Dialog Popup prefab is missing");
                return null;
            }

            var dialog = UnityEngine.Object.Instantiate(prefab);
            // Passing false keeps the prefab's local layout instead of its world position, so the
            // popup is placed by the canvas's rules.
            dialog.transform.SetParent(UnityEngine.GameObject.FindGameObjectWithTag("MainCanvas").transform, false);
            // As the last sibling, the popup is drawn above the other children of the canvas.
            dialog.transform.SetAsLastSibling();

            var component = dialog.GetComponent<IDialogView>();
            // The assert does not stop execution; if the component is missing, the calls that
            // follow throw NullReferenceException.
            UnityEngine.Debug.Assert(component != null, "Dialog Popup Window script is missing");

            component.SetTitleText(_title);
            component.SetMessageText(_message);
            component.SetFirstButtonText(_buttons[FIRST_BUTTON_INDEX].name);
            component.onFirstButtonClickDelegate = _buttons[FIRST_BUTTON_INDEX].action;
            component.SetSecondButtonText(_buttons[SECOND_BUTTON_INDEX].name);
            component.onSecondButtonClickDelegate = _buttons[SECOND_BUTTON_INDEX].action;
            component.ShowWindow();
            return component;
        }

        public IAlertDialogBuilder Title(string title)
        {
            _title = title;
            return this;
        }

        private struct ButtonData
        {
            public string name;
            public Action action;
        }
    }

    internal class OkAlertMessageBuilder : IAlertMessageBuilder
    {
        private string _title;
        private string _message;
        /// <summary>
        /// Without a Button call, the popup shows an "Ok" button whose action does nothing.
        /// </summary>
        private string _buttonsName = "Ok";
        private Action _buttonAction = () => { };

        public IAlertMessageBuilder Button(string name, Action action)
        {
            _buttonsName = name;
            _buttonAction = action;
            return this;
        }

        public IAlertMessageBuilder Message(string message)
        {
            _message = message;
            return this;
        }

        public IDisposable Show()
        {
            var prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/UI/MessagePopup");

            if (!prefab)
            {
                UnityEngine.Debug.LogError("Message Popup prefab is missing");
                return null;
            }

            var dialog = UnityEngine.Object.Instantiate(prefab);
            dialog.transform.SetParent(UnityEngine.GameObject.FindGameObjectWithTag("MainCanvas").transform, false);
            dialog.transform.SetAsLastSibling();

            var component = dialog.GetComponent<IMessageView>();
            UnityEngine.Debug.Assert(component != null, "Message Popup Window script is missing");

            component.SetTitleText(_title);
            component.SetMessageText(_message);
            component.SetOkButtonText(_buttonsName);
            component.onOkButtonClickDelegate = _buttonAction;
            component.ShowWindow();
            return component;
        }

        public IAlertMessageBuilder Title(string title)
        {
            _title = title;
            return this;
        }
    }
}
