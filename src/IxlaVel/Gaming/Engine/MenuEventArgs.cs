/*
 * Carries a menu action as an action type, an optional sender string and a value string. The
 * parameterless constructor gives an empty value and SelectionTap, and the two-argument
 * constructor leaves the sender empty.
 */
using System;
using UnityEngine;

namespace IxlaVel.Gaming
{
	namespace Engine
	{
		[Serializable()]
		public class MenuEventArgs
		{
			public MenuExecutation ActionType;
			public string Sender = string.Empty;
			public string Value = string.Empty;

			public MenuEventArgs()
			{
				Value = string.Empty;
				ActionType = MenuExecutation.SelectionTap;
            }
            public MenuEventArgs(string value, MenuExecutation type)
			{
				Sender = string.Empty;
				Value = value;
				ActionType = type;
            }
            public MenuEventArgs(string sender, string value, MenuExecutation type)
            {
                Sender = sender;
                Value = value;
                ActionType = type;
            }
		}
	}
}
