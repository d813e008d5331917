/*
 * Holds serialized references to the scene's manager components, root transforms and prefab
 * objects. Other components reach each other through one shared instance, as in links.parser or
 * links.budgeter, and the class has no logic of its own.
 */
using System;
using UnityEngine;

public class Links : MonoBehaviour
{
	public CameraManager cameraManager;

	public GUIManagerOnline guiManagerOnline;

	public GUIManagerMobile guiManagerMobile;

	public GUIManagerGeneral guiManagerGeneral;

	public InputManager inputManager;

	public RoomCreator roomCreator;

	public Layouter layouter;

	public General general;

	public Parser parser;

	public Drawing drawing;

	public Exporter exporter;

	public Budgeter budgeter;

	public GUIManager guiManager;

	public SettingsManager settingsManager;

	public Saver saver;

	public WebParser webParser;

	public CollectionEditor collectionEditor;

	public StatisticsManager statisticsManager;

	public FileBrowser fileBrowser;

	public Social social;

	public Requester requester;

	public Logger logger;

	public Activator activator;

	public GraphicsSettingsManager graphicsSettingsManager;

	public BrowserReceiver browserReceiver;

	public GlueManager glueManager;

	public GameObject ground;

	/// <summary>
	/// Root transforms and the _pr GameObjects are exposed the same way, as plain public fields
	/// read by other components.
	/// </summary>
	public Transform managersRoot;

	public Transform pointsRoot;

	public Transform wallsRoot;

	public Transform tilesRoot;

	public Transform itemsRoot;

	public Transform sizesRoot;

	public Transform lettersRoot;

	public Transform miscRoot;

	public GameObject outLine_pr;

	public GameObject tile_pr;

	public GameObject point_pr;

	public GameObject wall_pr;

	public GameObject wallSize_pr;

	public GameObject doorSize_pr;

	public GameObject windowSize_pr;

	public GameObject letter_tm_pr;

	public GameObject openIABEventManager_pr;
}
