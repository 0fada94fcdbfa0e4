/*
 * Easy Save 3 type for ResourceManager. WriteComponent stores four IconManager links by reference,
 * then saves four current values, four change amounts, the brandNew flag and the component's
 * enabled state as plain ints and bools. ReadComponent walks the stored names in order and assigns
 * the matching field, skipping unknown names, so a save that lacks some properties leaves those
 * fields unchanged. The array type takes ES3UserType_ResourceManager.Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("churchManager","populaceManager","militaryManager","resourcesManager","church","populace","military","currentResources","chuChange","popChange","milChange","resChange","brandNew","enabled","name")]
	public class ES3UserType_ResourceManager : ES3ComponentType
	{
		/// <summary>
		/// Set by the constructor; ES3UserType_TurnManager reads it to load its resourceManager
		/// field, so this type should be constructed before a TurnManager is loaded.
		/// </summary>
		public static ES3Type Instance = null;

		public ES3UserType_ResourceManager() : base(typeof(ResourceManager)){ Instance = this; priority = 1;}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (ResourceManager)obj;
			
			// The four IconManager links are stored by reference, not copied.
			writer.WritePropertyByRef("churchManager", instance.churchManager);
			writer.WritePropertyByRef("populaceManager", instance.populaceManager);
			writer.WritePropertyByRef("militaryManager", instance.militaryManager);
			writer.WritePropertyByRef("resourcesManager", instance.resourcesManager);
			// Current values, each written as a plain Int32 with ES3Type_int.
			writer.WriteProperty("church", instance.church, ES3Type_int.Instance);
			writer.WriteProperty("populace", instance.populace, ES3Type_int.Instance);
			writer.WriteProperty("military", instance.military, ES3Type_int.Instance);
			writer.WriteProperty("currentResources", instance.currentResources, ES3Type_int.Instance);
			// Four change amounts, saved separately from the values above so both survive a
			// reload.
			writer.WriteProperty("chuChange", instance.chuChange, ES3Type_int.Instance);
			writer.WriteProperty("popChange", instance.popChange, ES3Type_int.Instance);
			writer.WriteProperty("milChange", instance.milChange, ES3Type_int.Instance);
			writer.WriteProperty("resChange", instance.resChange, ES3Type_int.Instance);
			writer.WriteProperty("brandNew", instance.brandNew, ES3Type_bool.Instance);
			// Saves the inherited Behaviour.enabled flag, so a disabled component loads disabled.
			writer.WriteProperty("enabled", instance.enabled, ES3Type_bool.Instance);

		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (ResourceManager)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "churchManager":
						// No ES3 type is passed here, so Easy Save picks the type for IconManager
						// itself.
						instance.churchManager = reader.Read<IconManager>();
						break;
					case "populaceManager":
						instance.populaceManager = reader.Read<IconManager>();
						break;
					case "militaryManager":
						instance.militaryManager = reader.Read<IconManager>();
						break;
					case "resourcesManager":
						instance.resourcesManager = reader.Read<IconManager>();
						break;
					case "church":
						instance.church = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "populace":
						instance.populace = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "military":
						instance.military = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "currentResources":
						instance.currentResources = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "chuChange":
						instance.chuChange = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "popChange":
						instance.popChange = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "milChange":
						instance.milChange = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "resChange":
						instance.resChange = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "brandNew":
						instance.brandNew = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "enabled":
						instance.enabled = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					default:
						// Unknown names are skipped so the remaining properties still load.
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_ResourceManagerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Uses the element type's Instance at construction, which is null if
		/// ES3UserType_ResourceManager has not been constructed.
		/// </summary>
		public ES3UserType_ResourceManagerArray() : base(typeof(ResourceManager[]), ES3UserType_ResourceManager.Instance)
		{
			Instance = this;
		}
	}
}
