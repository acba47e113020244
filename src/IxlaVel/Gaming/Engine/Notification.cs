using UnityEngine;

namespace IxlaVel.Gaming
{
	namespace Engine
	{
		/// <summary>
		/// Notification.
		/// Class instance to create a notification data to deliver
		/// </summary>
		public class Notification
		{
			/// <summary>
			/// Sender
			/// This variable hold a component instance
			/// </summary>
			public Component Sender;
			/// <summary>
			/// FunctionName
			/// Name of function to invoke
			/// </summary>
			public string FunctionName;
			/// <summary>
			/// Data
			/// Data to deliver to invoke function
			/// </summary>
			public object Data;
			/// <summary>
			/// Notification
			/// Class instance to create a notification data to deliver
			/// </summary>
			/// <param name="sender">Sender.</param>
			/// <param name="functionName">Function name.</param>
			public Notification(Component sender, string functionName)
			{
				Sender = sender;
				FunctionName = functionName;
				// Without data the receiver gets a null payload.
				Data = null;
			}
			/// <summary>
			/// Notification
			/// Class instance to create a notification data to deliver
			/// </summary>
			/// <param name="sender">Sender.</param>
			/// <param name="functionName">Function name.</param>
			/// <param name="data">Data.</param>
			public Notification(Component sender, string functionName, object data)
			{
				Sender = sender;
				FunctionName = functionName;
				// Reference-type data is stored as the same object, so later changes to it are
				// visible to the receiver.
				Data = data;
			}
		}
	}
}
