/*
 * Easy Save 3 type for GridManager: WriteComponent stores eight fields under fixed names, and
 * ReadComponent assigns each field whose name it meets, in the order the names are stored.
 * GameObject and library fields are saved by reference, and plain values are saved with explicit
 * ES3 types. The array type takes this type's static Instance, so ES3UserType_GridManager must be
 * constructed before ES3UserType_GridManagerArray.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("baseNode","brandNew","terrainLibrary","buildingLibrary","startingTerrain","gridSpaceX","gridSpaceY","centerNode")]
	public class ES3UserType_GridManager : ES3ComponentType
	{
		/// <summary>
		/// Holds the last constructed instance and stays null until the constructor runs.
		/// </summary>
		public static ES3Type Instance = null;

		public ES3UserType_GridManager() : base(typeof(GridManager)){ Instance = this; priority = 1;}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (GridManager)obj;
			
			// By-reference properties store a reference to the object, not its contents.
			writer.WritePropertyByRef("baseNode", instance.baseNode);
			writer.WriteProperty("brandNew", instance.brandNew, ES3Type_bool.Instance);
			writer.WritePropertyByRef("terrainLibrary", instance.terrainLibrary);
			writer.WritePropertyByRef("buildingLibrary", instance.buildingLibrary);
			// The enum's ES3 type is looked up or created here, while reading uses the generic
			// ES3Type_enum instead.
			writer.WriteProperty("startingTerrain", instance.startingTerrain, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Constant.TERRAIN_TYPES), true));
			writer.WriteProperty("gridSpaceX", instance.gridSpaceX, ES3Type_float.Instance);
			writer.WriteProperty("gridSpaceY", instance.gridSpaceY, ES3Type_float.Instance);
			writer.WritePropertyByRef("centerNode", instance.centerNode);

		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (GridManager)obj;
			// Fields whose names are absent from the stored data keep their current values.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "baseNode":
						instance.baseNode = reader.Read<UnityEngine.GameObject>(ES3Type_GameObject.Instance);
						break;
					case "brandNew":
						instance.brandNew = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "terrainLibrary":
						instance.terrainLibrary = reader.Read<TerrainLibrary>();
						break;
					case "buildingLibrary":
						instance.buildingLibrary = reader.Read<BuildingLibrary>();
						break;
					case "startingTerrain":
						instance.startingTerrain = reader.Read<Constant.TERRAIN_TYPES>(ES3Type_enum.Instance);
						break;
					case "gridSpaceX":
						instance.gridSpaceX = reader.Read<System.Single>(ES3Type_float.Instance);
						break;
					case "gridSpaceY":
						instance.gridSpaceY = reader.Read<System.Single>(ES3Type_float.Instance);
						break;
					case "centerNode":
						instance.centerNode = reader.Read<UnityEngine.GameObject>(ES3Type_GameObject.Instance);
						break;
					default:
						// Skips the value of an unrecognised name so the next property can still
						// be read.
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_GridManagerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Passes the element type's Instance, which is null if that constructor has not run yet.
		/// </summary>
		public ES3UserType_GridManagerArray() : base(typeof(GridManager[]), ES3UserType_GridManager.Instance)
		{
			Instance = this;
		}
	}
}
