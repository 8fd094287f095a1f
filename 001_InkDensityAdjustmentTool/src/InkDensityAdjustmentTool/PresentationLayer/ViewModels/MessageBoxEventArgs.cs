/*
 * Lets view models ask for message boxes without holding a window. MessageBoxEventArgs bundles the
 * text, buttons, icon, default result, options and a result callback. A page raises it through
 * WizardPageViewModelBase.MessageBoxRequest, and a subscriber passes it to
 * MessageBoxEventArgsHandler.Show. Show displays a WPF MessageBox and hands the clicked result to
 * the callback. FixedFormMessageBoxEventArgsFactory builds the stock boxes: cancel confirmation,
 * error and registration complete.
 */
using System;
using System.Windows;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    public class MessageBoxEventArgs : EventArgs
    {
        /// <summary>
        /// No constructor parameter sets this, so every box carries Resources.AppTitle as its
        /// caption.
        /// </summary>
        public string Caption { get; private set; } = Resources.AppTitle;

        public MessageBoxEventArgs(
            Action<MessageBoxResult> resultAction,
            string messageBoxText,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None,
            MessageBoxResult defaultResult = MessageBoxResult.None,
            MessageBoxOptions options = MessageBoxOptions.None)
        {
            this.ResultAction = resultAction;
            this.MessageBoxText = messageBoxText;
            this.Button = button;
            this.Icon = icon;
            this.DefaultResult = defaultResult;
            this.Options = options;
        }

        public Action<MessageBoxResult> ResultAction { get; private set; }

        public string MessageBoxText { get; private set; }

        public MessageBoxButton Button { get; private set; }

        public MessageBoxImage Icon { get; private set; }

        public MessageBoxResult DefaultResult { get; private set; }

        public MessageBoxOptions Options { get; private set; }
    }

    public static class MessageBoxEventArgsHandler
    {
        /// <summary>
        /// With an owner the WPF box is shown in front of that window; a null owner uses the
        /// ownerless overload.
        /// </summary>
        public static void Show(MessageBoxEventArgs e, Window owner)
        {
            MessageBoxResult result;
            if (owner != null)
            {
                result = System.Windows.MessageBox.Show(owner, e.MessageBoxText, e.Caption, e.Button, e.Icon, e.DefaultResult, e.Options);
            }
            else
            {
                result = System.Windows.MessageBox.Show(e.MessageBoxText, e.Caption, e.Button, e.Icon, e.DefaultResult, e.Options);
            }

            // MessageBox.Show blocks until the box closes, so the callback runs synchronously
            // afterwards; a null ResultAction is allowed and skipped.
            e.ResultAction?.Invoke(result);
        }
    }

    public static class FixedFormMessageBoxEventArgsFactory
    {

        public static MessageBoxEventArgs CreateCancelMessageBoxEventArgs()
        {
            return new MessageBoxEventArgs(
                (result) =>
                {
                    if (result == MessageBoxResult.Yes)
                    {
                        // Only Yes shuts the application down; any other result leaves the wizard
                        // where it was.
                        App.Current.Shutdown();
                    }
                },
                Resources.CancelCautionMessage,
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation,
                defaultResult: MessageBoxResult.No);
        }

        public static MessageBoxEventArgs CreateErrorMessageBoxEventArgs(int errorCode)
        {
            return new MessageBoxEventArgs(
                (result) =>
                {
                    // n.b. do nothing
                },
                string.Format("An error occurred. [{0}]", errorCode),
                MessageBoxButton.OK,
                MessageBoxImage.Exclamation,
                defaultResult: MessageBoxResult.OK);
        }

        /// <summary>
        /// isSingleIdf defaults to true, so callers that pass no argument get the singular wording.
        /// </summary>
        public static MessageBoxEventArgs CreateRegisterCompletedMessageBoxEventArgs(bool isSingleIdf = true)
        {
            Action<MessageBoxResult> resultAction = (result) =>
            {
                // n.b. do nothing
            };
            return new MessageBoxEventArgs(
                resultAction,
                isSingleIdf ? Resources.RegistrationCompleteMessageSingular : Resources.RegistrationCompleteMessage,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk,
                defaultResult: MessageBoxResult.OK);
        }
    }
}
