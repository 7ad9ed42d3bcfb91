/*
 * Handles a message box screen. OnSetup only stores the parent, message type, text, three button
 * captions and an id; OnLoad later pushes these to the screen, so OnSetup has to run before the
 * screen loads. A button press closes the box first and then reports the button number and the
 * stored id to the parent.
 */
using System;
using NorreRio.Screens;
using NorreRio.EventInterfaces;
using BLRef.MWTE.Utils;


namespace NorreRio.Events
{
	public partial class MessageBoxEvents : NorreRio.EventsBase, NorreRio.EventInterfaces.IMessageBoxEvents
	{
		#region FIELDS
		protected IMessageBoxParent ParentScreen { get; set; }
		protected MessageType MessageType { get; set; }
		protected string Message { get; set; }
		protected string Button1Caption { get; set; }
		protected string Button2Caption { get; set; }
		protected string Button3Caption { get; set; }
		protected string Id { get; set; }

		protected IMessageBoxScreen Screen
		{
			get { return (IMessageBoxScreen)base.Screen; }
		}
		#endregion

		
		#region CTOR DTOR
		public MessageBoxEvents(IMessageBoxScreen messageBoxScreen)
				: base(messageBoxScreen)
		{
		}
		#endregion


		#region Base Class Methods
		#region OnLoad, OnUnload
		public override void OnLoad()
		{
			try
			{
				base.OnLoad();

				// Captions not given to OnSetup reach the screen as null.
				Screen.SetCaptions(MessageType, Message, Button1Caption, Button2Caption, Button3Caption);
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		public override void OnUnload()
		{
			try
			{
				base.OnUnload();
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}
		#endregion
		#endregion


		#region Methods

		public void OnButtonPressed(int buttonID)
		{
			try
			{
				Screen.CloseScreen();
				// Passing the stored Id lets a parent that opens several boxes tell which one was
				// answered.
				ParentScreen.SetMessageBoxAnswer(buttonID, Id);
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}


		public void OnSetup(IMessageBoxParent parentScreen, MessageType messageType, string message, string button1Caption, string button2Caption, string button3Caption, string id)
		{
			ParentScreen = parentScreen;
			MessageType = messageType;
			Message = message;
			
			Button1Caption = button1Caption;
			Button2Caption = button2Caption;
			Button3Caption = button3Caption;
			Id = id;
		}

		#endregion //METHODS
	}
}
