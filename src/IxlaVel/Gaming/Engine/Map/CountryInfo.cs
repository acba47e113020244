/*
 * A value type that holds a country's name and code as two public strings.
 */
using UnityEngine;
using IxlaVel.Gaming.Engine;
using IxlaVel.Gaming.Engine.Map;

namespace IxlaVel.Gaming.Engine.Map
{
	public struct CountryInfo
	{
		public string CountryName;
		public string CountryCode;
	}

}
