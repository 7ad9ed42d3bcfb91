/*
 * A message box with a typed header and icon, a message and up to two buttons. A Show overload
 * stores the settings in properties and then shows the fragment. OnCreateDialog reads those
 * properties later to build the view, so Show must be called first. The first button dismisses the
 * box and then runs the supplied action; the second button only dismisses it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;

namespace BXMobileClientFramework.Dialogs
{
   public class MessageBoxDialog : DialogFragment , IDisposable
   {
      protected Context context { get; set; }
      protected MessageType messagetype { get; set; }
      protected Action innerDelegate { get; set; }
      protected string message { get; set; }
      protected string button1text { get; set; }
      protected string button2text { get; set; }

      public override Dialog OnCreateDialog(Bundle savedInstanceState)
      {
         AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
         View view = Activity.LayoutInflater.Inflate(Resource.Layout.Dialog_MessageBox_Framework, null);
         builder.SetView(view);

         TextView TextHeader = view.FindViewById<TextView>(Resource.Id.TextHeader);
         ImageView ImageIcon = view.FindViewById<ImageView>(Resource.Id.ImageIcon);
         TextView TextMessage = view.FindViewById<TextView>(Resource.Id.TextMessage);
         BXButton Button1 = view.FindViewById<BXButton>(Resource.Id.Button1);
         BXButton Button2 = view.FindViewById<BXButton>(Resource.Id.Button2);

         // Header text and icon follow the MessageType; the header text is translated through
         // UIConnectorBase.
         switch (messagetype)
         {
            case MessageType.Information:
               TextHeader.Text = UIConnectorBase.Me.TranslateText(Resource.String.Information);
               ImageIcon.SetImageResource(Resource.Drawable.icon_info);
               break;
            case MessageType.Warning:
               TextHeader.Text = UIConnectorBase.Me.TranslateText(Resource.String.Warning);
               ImageIcon.SetImageResource(Resource.Drawable.icon_warning);
               break;
            case MessageType.Error:
               TextHeader.Text = UIConnectorBase.Me.TranslateText(Resource.String.Error);
               ImageIcon.SetImageResource(Resource.Drawable.icon_error);
               break;
         }

         TextMessage.Text = message;

         // A null or empty label hides the button; otherwise the label is translated and the click
         // handler attached.
         if (string.IsNullOrEmpty(button1text))
         {
            Button1.Visibility = ViewStates.Gone;
         }
         else
         {
            Button1.Text = UIConnectorBase.Me.TranslateText(button1text);
            Button1.Click += Button1_Click;
         }

         if (string.IsNullOrEmpty(button2text))
         {
            Button2.Visibility = ViewStates.Gone;
         }
         else
         {
            Button2.Text = UIConnectorBase.Me.TranslateText(button2text);
            Button2.Click += Button2_Click;
         }

         Dialog dialog = builder.Create();
         // Removes the platform title bar, so only the layout's own header shows.
         dialog.Window.RequestFeature(WindowFeatures.NoTitle);
         return dialog;
      }

      /// <summary>
      /// Single-button form: button2text stays unset on a new instance, so OnCreateDialog hides the
      /// second button.
      /// </summary>
      public void Show(Context context, FragmentManager manager, string tag, Action innerDelegate, MessageType messageType, string message, string button1)
      {
         this.context = context;
         this.innerDelegate = innerDelegate;
         this.messagetype = messageType;
         this.message = message;
         this.button1text = button1;
         base.Show(manager, tag);
      }

      public void Show(Context context, FragmentManager manager, string tag, Action innerDelegate, MessageType messageType, string message, string button1, string button2)
      {
         this.context = context;
         this.innerDelegate = innerDelegate;
         this.messagetype = messageType;
         this.message = message;
         this.button1text = button1;
         this.button2text = button2;
         base.Show(manager, tag);
      }

      /// <summary>
      /// Dismisses before invoking, so the action runs with the box already closing; a null action
      /// is skipped.
      /// </summary>
      void Button1_Click(object sender, EventArgs e)
      {
         Dismiss();
         innerDelegate?.Invoke();
      }

      void Button2_Click(object sender, EventArgs e)
      {
         Dismiss();
      }
   }
}
