/*
 * Shared layer, tag, color, save-file and overlap-query constants, so physics checks and saves
 * across the game use the same numbers and names.
 */
using UnityEngine;

namespace Assets.Source.DataControl.Components
{
	public static class Constants
	{
		/// <summary>
		/// Each mask is 1 shifted left by its layer number, for example 1024 = 1 &lt;&lt; 10 for
		/// the player and 8192 = 1 &lt;&lt; 13 for traffic, so changing a layer number means
		/// changing its mask too.
		/// </summary>
		public const int LAYER_PLAYER_MASK = 1024;
		public const int LAYER_PLAYER_NUM = 10;
		
		public const int LAYER_WALL_MASK = 512;
		
		public const int LAYER_ROAD_MASK = 256;
		
		public const int LAYER_TRAFFIC_MASK = 8192;
		public const int LAYER_TRAFFIC_NUM = 13;
		
		public const int LAYER_SPAWN_ZONE_NUM = 15;
		
		public const int LAYER_OPP_DIR_MASK = 65536;
		public const int LAYER_OPP_DIR_NUM = 16;
		
		public const int LAYER_CHANGE_LANE_NUM = 17;
		
		public const int LAYER_TILE_TRIGGER_NUM = 11;
		
		public const string TAG_PLAYER = "PlayerVehicleTag";
		public const string TAG_WALL = "WallTag";
		public const string TAG_TRAFFIC_CAR = "TrafficCarTag";
		
		public const float DEFAULT_COLOR_RED_VAL = 1f;
		public const float DEFAULT_COLOR_GREEN_VAL = 0.3f;
		public const float DEFAULT_COLOR_BLUE_VAL = 0;
		public const float DEFAULT_COLOR_ALPHA_VAL = 1f;
		
		public const string PPATH_CARS_DATA = "CarsData.dat";
		public const string PPATH_GAME_DATA = "GameData.dat";
		public const string PPATH_PROFILE_DATA = "ProfileData.dat";
		
		public const float OVERLAP_SPHERE_RADIUS_10 = 10f;
		public const float OVERLAP_SPHERE_RADIUS_15 = 15f;
		/// <summary>
		/// 9216 is 1024 + 8192, the player and traffic masks combined.
		/// </summary>
		public const int COLLISION_LAYER_MASK = 9216;
	}
}
