using System;

namespace ZalroTor.DialogPopupWindow
{

    /// <summary>
    /// Alert dialog builder interface
    /// </summary>
    public interface IAlertDialogBuilder
    {

        /// <summary>
        /// Set title text to dialog window
        /// </summary>
        /// <param name="title"> Title text</param>
        IAlertDialogBuilder Title(string title);

        /// <summary>
        /// Set message text to dialog window
        /// </summary>
        /// <param name="message"> Message text</param>
        IAlertDialogBuilder Message(string message);

        /// <summary>
        /// Set text and action to the first/second buttons of dialog window
        /// </summary>
        /// <param name="index">Button index</param>
        /// <param name="name">Button name that will appear inside button</param>
        /// <param name="action">Action that will be invoked after this button click </param>
        IAlertDialogBuilder Button(int index, string name, Action action);

        /// <summary>
        /// Show a dialog window with parameters 
        /// </summary>
        IDisposable Show ();

    }

}
