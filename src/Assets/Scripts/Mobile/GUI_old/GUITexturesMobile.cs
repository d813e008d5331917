/*
 * Holds Texture2D references for the mobile GUI as public fields of a MonoBehaviour, so Unity
 * serializes them and they are assigned in the Inspector. The class has no methods and reads none
 * of its fields; it only stores the references, grouped under headings by window or control. A
 * field left unassigned stays null, and each array's length is whatever the Inspector sets.
 */
using UnityEngine;

public class GUITexturesMobile : MonoBehaviour 
	{
			public Texture2D sanvizLogo_ru;
			public Texture2D sanvizLogo_en;
            public Texture2D evnezoLogo_en;
			public Texture2D sanvizLogo_background;
			/// <summary>
			/// roomItems and rooms are arrays whose length and order come from the Inspector, so
			/// any index into them depends on that order.
			/// </summary>
			public Texture2D[] roomItems;
			public Texture2D[] rooms;
			public Texture2D changeRoom_frame;

			public Texture2D helpArrowMoveTic;
			public Texture2D helpArrowMoveTic_vertical;
        public Texture2D resetLayout_buttonIcon;
			public Texture2D wallSizeCheck;
			public Texture2D editRoom_addDoorIcon;
			public Texture2D editRoom_addWindowIcon;
			public Texture2D editRoom_alignPointsIcon;
        public Texture2D editRoom_deleteDoorIcon;
			public Texture2D editRoom_deleteWindowIcon;
			/// <summary>
			/// The joystick has a circle plus one arrow for each direction, and each arrow has a
			/// matching _active texture below.
			/// </summary>
			public Texture2D joystick_circle;
			public Texture2D joystick_arrow_left;
			public Texture2D joystick_arrow_right;
			public Texture2D joystick_arrow_top;
			public Texture2D joystick_arrow_bottom;

			/// <summary>
			/// Active versions of the four joystick arrows, in the same left, right, top, bottom
			/// order.
			/// </summary>
			public Texture2D joystick_arrow_left_active;
			public Texture2D joystick_arrow_right_active;
			public Texture2D joystick_arrow_top_active;
			public Texture2D joystick_arrow_bottom_active;



		// ApplicationSettings
		public Texture2D applicationSettings_moneyUnits_euro;
		/// <summary>
		/// Five currency icons, followed by three settings page textures and the background for a
		/// selected entry.
		/// </summary>
		public Texture2D applicationSettings_moneyUnits_rub;
		public Texture2D applicationSettings_moneyUnits_tng;
		public Texture2D applicationSettings_moneyUnits_uah;
		public Texture2D applicationSettings_moneyUnits_usd;
		public Texture2D applicationSettings_page_01;
		public Texture2D applicationSettings_page_02;
		public Texture2D applicationSettings_page_03;
		public Texture2D applicationSettings_selectedItem_background;

		
		// MainButton
		public Texture2D applicationQuit_buttonIcon;
        public Texture2D applicationSettings_buttonIcon;
        public Texture2D editCollection_buttonIcon;
        public Texture2D help_buttonIcon;
        public Texture2D turnLearntips_buttonIcon;
        public Texture2D loadProject_buttonIcon;
        public Texture2D saveProject_buttonIcon;



		// ContexMenu
		public Texture2D[] contextMenuIcons;
		/// <summary>
		/// contextMenuIcons is an Inspector-sized array like roomItems, while pinTic and rotateTic
		/// are separate single icons.
		/// </summary>
		public Texture2D pinTic_buttonIcon;
		public Texture2D rotateTic_buttonIcon;
        
		// RoomButton
        public Texture2D budget_buttonIcon;
        public Texture2D changeRoom_buttonIcon;
        public Texture2D editRoomSizes_buttonIcon;
        public Texture2D fillColumn_buttonIcon;
        public Texture2D fillRow_buttonIcon;
        public Texture2D fillRowAllWalls_buttonIcon;
        public Texture2D placeRoomItems_buttonIcon;

		// RoomButton_MP
		public Texture2D sendDesignProjectToMail_buttonIcon;

		//RoomButton_V2
		public Texture2D createScreenshot_buttonIcon;
		public Texture2D turnLayoutOrientation_buttonIcon;
		public Texture2D editWallLayout_buttonIcon;
		public Texture2D setIntervals_buttonIcon;
        
		// Palette
		public Texture2D palette_arrow_down;
		/// <summary>
		/// Palette arrows for all four directions plus a transparent background.
		/// </summary>
		public Texture2D palette_arrow_left;
		public Texture2D palette_arrow_right;
		public Texture2D palette_arrow_up;
		public Texture2D palette_background_transparent;

		// Photo
		public Texture2D photo_Arrow;
		/// <summary>
		/// Photo textures: a plain arrow, one crop arrow for each direction, a crop frame and a fog
		/// overlay.
		/// </summary>
		public Texture2D photo_cropArrow_down;
		public Texture2D photo_cropArrow_left;
		public Texture2D photo_cropArrow_right;
		public Texture2D photo_cropArrow_up;
		public Texture2D photo_cropFrame;
		public Texture2D photo_fog;

		// Separators
		public Texture2D separator;
		/// <summary>
		/// A separator, underline variants in several colours and styles, and a dialog fade
		/// background.
		/// </summary>
		public Texture2D underline;
		public Texture2D underline_dotted;
		public Texture2D underline_blue_02;
		public Texture2D underline_blue_03;
		public Texture2D underline_orange;
        public Texture2D underline_black;
        public Texture2D underline_white;
        public Texture2D dialogFadeBackground;

		// EditCollection
		public Texture2D editCollection_editIcon;
		public Texture2D editCollection_deleteIcon;
		public Texture2D editCollection_copyIcon;
		public Texture2D editCollection_ticName_background;
		/// <summary>
		/// Combobox arrows, scroll arrows and toggles come as off/on pairs or per-direction sets,
		/// next to the window title background and shadow.
		/// </summary>
		public Texture2D combobox_arrow_off;
		public Texture2D combobox_arrow_on;
		public Texture2D scrollArrow_up;
		public Texture2D scrollArrow_down;
		public Texture2D scrollArrow_left;
		public Texture2D scrollArrow_right;
		public Texture2D toggle_01_off;
		public Texture2D toggle_01_on;
        public Texture2D window_title_background;
		public Texture2D window_shadow;

        // Text field
        public Texture2D virtualKeyboard_background;
		public Texture2D virtualKeyboard_backspaceIcon;

        //EditWall
        public Texture2D editWall_rotateLeft;
        public Texture2D editWall_rotateRight;

        //other
        public Texture2D minusIcon;
        public Texture2D plusIcon;
        public Texture2D fileBrowser_DirectorySelectedArrowIcon;

		// PhotoSimulate
		public Texture2D fakePhoto;

        
        // SearchCollection
        public Texture2D searchCollectionIcon;

        public Texture2D zenrerexBanner;
	}
