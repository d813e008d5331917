/*
 * Stores Texture2D references for the online GUI as public MonoBehaviour fields set in the
 * Inspector, and has no methods. Several textures exist in a plain form and a _syravia form, and a
 * few in _ru and _en forms, each as its own field. Fields left unassigned stay null.
 */
using UnityEngine;

public class GUITexturesOnline : MonoBehaviour 
	{
			public Texture2D ourstoreLogo_ru;
			public Texture2D ourstoreLogo_en;
        public Texture2D sanvizLogo_ru;
			public Texture2D sanvizLogo_en;
			public Texture2D sanvizLogo_en_galnovanTiles;
			public Texture2D[] rooms;

			public Texture2D helpArrowMoveTic;
        public Texture2D helpArrowMoveTic_syravia;
        public Texture2D learntip_01;
			public Texture2D learntip_02;
        public Texture2D learntip_syravia_01;
        public Texture2D learntip_syravia_02;
        public Texture2D onlineHelp_ru;
			public Texture2D onlineHelp_en;
        public Texture2D syraviaTip;
        public Texture2D wallSizeCheck;

        /// <summary>
        /// The camera control icons and side arrows are Inspector-sized arrays, as are the four
        /// arrays under the Mobile heading.
        /// </summary>
        public Texture2D[] cameraControlIcons;
        public Texture2D[] cameraSideControlsArrows;

        // Mobile
        public Texture2D[] navigationIcons;
        public Texture2D[] contextMenuIcons;
        /// <summary>
        /// contextMenuIcons_syravia is a separate array from contextMenuIcons, so each length is
        /// set on its own.
        /// </summary>
        public Texture2D[] contextMenuIcons_syravia;
        public Texture2D[] rendersArrows;

        // Photo
        public Texture2D photo_Arrow;
        /// <summary>
        /// The photo textures match the GUITexturesMobile set field for field: an arrow, four crop
        /// arrows, a crop frame and fog.
        /// </summary>
        public Texture2D photo_cropArrow_down;
        public Texture2D photo_cropArrow_left;
        public Texture2D photo_cropArrow_right;
        public Texture2D photo_cropArrow_up;
        public Texture2D photo_cropFrame;
        public Texture2D photo_fog;

        // Separators
        public Texture2D separator;
        public Texture2D underline;
        public Texture2D underline_green;
        public Texture2D underline_blue;
        public Texture2D underline_orange;
        public Texture2D underline_black;
        public Texture2D background_03;
        public Texture2D background_09;

        // Collection editor
        public Texture2D editCollection_editIcon;
        public Texture2D editCollection_deleteIcon;
        public Texture2D editCollection_copyIcon;
        public Texture2D editCollection_ticName_background;
        public Texture2D combobox_arrow_off;
        public Texture2D combobox_arrow_on;
        public Texture2D scrollArrow_down;
        public Texture2D scrollArrow_up;
        public Texture2D scrollArrow_left;
        public Texture2D scrollArrow_right;
        public Texture2D toggle_01_on;
        public Texture2D toggle_01_off;
        public Texture2D window_title_background;

        // Virtual keyboard
        public Texture2D virtualKeyboard_background;
        public Texture2D virtualKeyboard_backspaceIcon;

        // Other
        public Texture2D minusIcon;
        public Texture2D plusIcon;
		public Texture2D contacts;

        // Main windows
		public Texture2D onlineBanner_01_ru;
        public Texture2D onlineBanner_02_ru;
        public Texture2D onlineBanner_02_en;
        public Texture2D onlineBanner_03_ru;
		
		public Texture2D cursourHand;
		public Texture2D pricesArrow;

		/// <summary>
		/// Five button icons that share the SyraviaButtonIcon_ prefix: copy, download, mail, list
		/// and save.
		/// </summary>
		public Texture2D SyraviaButtonIcon_Copy;
		public Texture2D SyraviaButtonIcon_Download;
		public Texture2D SyraviaButtonIcon_Mail;
		public Texture2D SyraviaButtonIcon_List;
		public Texture2D SyraviaButtonIcon_Save;
	}
