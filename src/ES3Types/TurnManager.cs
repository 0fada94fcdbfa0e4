/*
 * Easy Save 3 type for TurnManager. The top bar and resource manager links are saved by reference.
 * currentYear, gamePhase and actionsRemaining are private, so they are written by field name and
 * restored through SetPrivateField. ReadComponent assigns fields by stored name and skips any
 * other names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("topBar","resourceManager","currentYear","gamePhase","actionsRemaining","enabled","name")]
	public class ES3UserType_TurnManager : ES3ComponentType
	{
		public static ES3Type Instance = null;

		public ES3UserType_TurnManager() : base(typeof(TurnManager)){ Instance = this; priority = 1;}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (TurnManager)obj;
			
			writer.WritePropertyByRef("topBar", instance.topBar);
			writer.WritePropertyByRef("resourceManager", instance.resourceManager);
			// The string must exactly match the private field's name.
			writer.WritePrivateField("currentYear", instance);
			writer.WritePrivateField("gamePhase", instance);
			writer.WritePrivateField("actionsRemaining", instance);
			writer.WriteProperty("enabled", instance.enabled, ES3Type_bool.Instance);

		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (TurnManager)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "topBar":
						instance.topBar = reader.Read<TopInformationBar>();
						break;
					case "resourceManager":
						// Reads with ES3UserType_ResourceManager.Instance, so that type must be
						// constructed before this read.
						instance.resourceManager = reader.Read<ResourceManager>(ES3UserType_ResourceManager.Instance);
						break;
					case "currentYear":
						// SetPrivateField returns the object it set, and that object is stored
						// back into instance before the next property is read.
						instance = (TurnManager)reader.SetPrivateField("currentYear", reader.Read<System.Int32>(), instance);
						break;
					case "gamePhase":
						instance = (TurnManager)reader.SetPrivateField("gamePhase", reader.Read<Constant.GAME_PHASES>(), instance);
						break;
					case "actionsRemaining":
						instance = (TurnManager)reader.SetPrivateField("actionsRemaining", reader.Read<System.Int32>(), instance);
						break;
					case "enabled":
						instance.enabled = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_TurnManagerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Uses ES3UserType_TurnManager.Instance, which is null if that type has not been
		/// constructed yet.
		/// </summary>
		public ES3UserType_TurnManagerArray() : base(typeof(TurnManager[]), ES3UserType_TurnManager.Instance)
		{
			Instance = this;
		}
	}
}
