using System;
using System.Collections.Generic;
using UnityEngine;

public class SubCollectionsWindow : UIWindow
{
    protected string[] availableCollections = new string[0];
    public string[] collectionsUnlocked = new string[0];
    
    #region Panel Population
    public const float panelGap = 0.2f;
    
    protected MainMenu mainmenu;
    protected List<GameObject> panelList = new List<GameObject>();
    protected GameObject lastActivePanel;
    protected List<GameObject> pageList = new List<GameObject>();
    protected List<CollectionPage> pageScripts = new List<CollectionPage>();
    protected UITextField titleTextLabel;
    
    // The game object that holds the various Collection Pages and grants each page 'swipe' functionality
    private GameObject pageHelper;

    /// <summary>
    /// Rows and columns here are swapped on screen: layout runs along world y, as GetCameraBounds
    /// swaps the axes.
    /// </summary>
    public int collectionRows = 4; // Collections will always be organized Top-Bottom
    public int collectionColumns = 3; // This prevents collections from stretching to the edges of the left and right
    // Collections will always be stored in order from top-left to bottom-right

    public float panelOffset = 1.2f; // Offset to account for the back button
    // Simply tells us how far from the screen edge we should stop drawing the panels
    public float rightPanelSideOffset = .25f; // The same as above, but for the right
    public float bottomPanelSideOffset = 0.5f; // The same as above, but for the bottom
    public float topPanelSideOffset = .25f; // The same as above, but for the top
    
    // Member fields related to page flipping
    private int currentPage = 0;
    private int pageMaximum = 0;

    // The position the page helper smoothly moves towards
    public Vector3 desiredPagePosition;
    
    public GameObject collectionPanel; // Must call it to access later on

    protected bool canSetPage;

    protected bool firstLoad = true;
    protected bool allowBacking = true;

    public static bool preservePlayingMusic;

    /// <summary>
    /// True when the collections are opened from in-game, which keeps the menu music off.
    /// </summary>
    public static bool sOpenInGame;

    /// <summary>
    /// False during the first open; set once it has finished, so the first-open setup runs once.
    /// </summary>
    protected bool hasFinishedInit;

    // Written by the subclasses; nothing reads them.
    protected string[] savedCollectables;
    protected bool wantsToSave = true;
    protected bool playSongs;

    /// <summary>
    /// The x distance between two pages: one panel step of (buttonOffsetX + 0.4) times
    /// collectionRows, plus bottomPanelSideOffset.
    /// </summary>
    public float pageIndent
    {
        get
        {
            return (collectionPanel.GetComponent<UIButton>().buttonOffsetX + 0.4f)
                * collectionRows + bottomPanelSideOffset;
        }
    }
    
    public GameCollection masterCollection;

    protected UICollectionsPanel activePanel
    {
        get
        {
            return currentButton.gameObject.GetComponent<UICollectionsPanel>();
        }
    }

    protected GameObject currentPagePanel
    {
        get
        {
            return pageList[currentPage];
        }
    }
    
    public int itemsPerPage
    {
        get
        {
            return collectionColumns * collectionRows;
        }
    }
    #endregion
    
    protected override void OnAwake()
    {
        base.OnAwake();

        masterCollection = Resources.Load<GameCollection>("Collections/MasterCollections");

        titleTextLabel = GetValue("CollectionLabel") as UITextField;

        lastActivePanel = null;
        currentPage = 0;
    }

    public override void OnOpen()
    {
        base.OnOpen();
        if (!mainmenu)
        {
            mainmenu = GameUI.Instance as MainMenu;
        }
        // M02 starts only on the first open, and only if it is not already playing and the caller
        // has not asked to keep the current track.
        if (firstLoad && !MusicPlayer.GetMusic().name.Contains("M02") && !preservePlayingMusic)
        {
            MusicPlayer.PlayMusic(Resources.Load("Collections/Music/M02") as GameObject, 1f);
        }

        AddButtonListener("BackButton", Cancel, HitPhase.up);
        GetButton("BackButton").buttonMap.yControl = null;
        GetButton("BackButton").buttonMap.xControl = null;
    }

    /// <summary>
    /// Selecting a tile sets its title and scrolls to its page; selecting anything else rebuilds
    /// the map and shows the back label.
    /// </summary>
    protected override void OnSetActiveButton(IButton setActive)
    {
        if(setActive.gameObject.GetComponent<UICollectionsPanel>())
        {
            UICollectionsPanel selectedPanel = setActive.gameObject.GetComponent<UICollectionsPanel>();
            SetText(selectedPanel.localizationKey);
            SetPage(selectedPanel.pageIndex);
        } else {
            BuildButtonMap();
            GetButton("BackButton").buttonMap.yControl = null;
            GetButton("BackButton").buttonMap.xControl = null;
            SetText("$MenuBack");
        }
    }

    /// <summary>
    /// Pages are mapped once per visit; Cancel sets firstLoad again so the next open remaps.
    /// </summary>
    public override void PostOpen()
    {
        if (firstLoad)
        {
            BuildPageMap();
            canSetPage = true;
            firstLoad = false;
        }
        hasFinishedInit = true;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (cInput.GetButtonDown("Pose1") || cInput.GetButtonDown("Pose2"))
        {
            PageLeft();
        }
        else if (cInput.GetButtonDown("Token1") || cInput.GetButtonDown("Token2"))
        {
            PageRight();
        }

        // Eases the page holder 18% of the remaining distance each frame towards the target page.
        pageHelper.transform.position = Vector3.Lerp(pageHelper.transform.position, desiredPagePosition, 0.18f);
    }

    /// <summary>
    /// Runs only once; later calls return while panels already exist.
    /// </summary>
    public void PopulateCollectionWindow()
    {
        if(panelList.Count > 0) { return; }

        pageHelper = new GameObject();
        pageHelper.name = "Page Master";
        pageHelper.transform.parent = gameObject.transform;

        // One page per itemsPerPage items or part of them, e.g. 12 items at 12 per page give 1
        // page and 13 give 2; an empty list still gets one page.
        int maxPages = Mathf.FloorToInt((availableCollections.Length - 1) / itemsPerPage) + 1;

        // This loop auto-generates a number of empty pages based on the number of Collections to be displayed
        for(int i = 0; i < maxPages; i++)
        {
            GameObject pageObj = new GameObject();
            pageObj.transform.parent = pageHelper.transform;
            pageObj.name = "Collection Page";
            CollectionPage newPage = pageObj.AddComponent<CollectionPage>();
            pageScripts.Add(newPage);
            pageList.Add(pageObj);
        }

        int iterativePage = 0;

        for (int i = 0; i < availableCollections.Length; i++)
        {
            // Item 13 with 12 per page lands on page 1.
            iterativePage = Mathf.FloorToInt(i / itemsPerPage);

            if(i > availableCollections.Length - 1)
            {
                break;
            }
            GameObject panel = BuildCollectionsPanel(availableCollections[i]);
            panel.transform.parent = pageList[iterativePage].transform;
            panel.GetComponent<UICollectionsPanel>().pageIndex = iterativePage;
        }
        
        UpdatePanelPositions();
        UpdatePagePositions();
    }
    
    protected void UpdatePanelPositions()
    {
        float width = collectionPanel.GetComponent<UIButton>().buttonOffsetX;
        float height = collectionPanel.GetComponent<UIButton>().buttonOffsetY;
        float topSide, rightSide, bottomSide, leftSide, originZ;

        // Side names are passed in a swapped order and offsets are applied to matching swapped
        // sides, so keep the two in step.
        GetCameraBounds(out leftSide, out rightSide, out bottomSide, out topSide);

        leftSide -= panelOffset;
        rightSide += topPanelSideOffset;
        topSide -= bottomPanelSideOffset;
        bottomSide += rightPanelSideOffset;

        int row;
        if (collectionRows <= 0)
        {
            row = (int)(((topSide - bottomSide) - .4f - 1) / (panelGap + width));
            // +.4f accounts for anchor then outline, then -1 to adjust values to boundaries
            // Adding the scaling factors, figure out how many rows can be drawn
        }
        else
        {
            row = collectionRows;
        }

        int column;
        if (collectionColumns > 0)
        {
            column = collectionColumns - 1;
            // Determines number of columns that can be drawn
        }
        else
        {
            column = 0;
        }
        // Sets initial posision based on edges of the screen, taking the passed in panel offset into consideration

        // Our initial spawn position
        float spawnx = (bottomSide + (width / 2.0f) + panelGap + 1.0f);
        float spawny = (leftSide - (height / 2.0f) - panelGap);
        originZ = 1005.0f;
        Vector3 pos = new Vector3(spawnx, spawny, originZ);

        // This code simply drops the collections in
        // Cell 1 is upper-left, the placement starts from the top and proceeds from left to right
        // They alignment is centered for left to right, but from top to bottom is as presented
        int cell = 1;
        foreach (GameObject panel in panelList)
        {
            panel.transform.position = pos;
            pos.x += (width + panelGap);

            // After every row panels, starts a new line 2.5 units lower and back at spawnx.
            if (((cell % row) == 0) && (cell != 0))
            {
                pos.y -= 2.5f;
                pos.x = spawnx; // resets the x position
            }

            // Once the cell count passes column full lines, returns to the top line and restarts
            // the count.
            if((cell / row) > column)
            {
                pos.y = spawny;
                cell = 0;
            } // Causes the pattern to go down
            cell++;
        }
    }

    protected void UpdatePagePositions()
    {
        int page = 0;

        // Each page is shifted by pageIndent times its index from where it stands, so this must
        // run once only.
        foreach(GameObject p in pageList)
        {
            p.transform.position += new Vector3(pageIndent * page, 0);
            p.GetComponent<CollectionPage>().Init();
            page++;
        }

        // This is so that we can smoothly lerp the location of the pageHelper
        desiredPagePosition = pageHelper.transform.position;
    }
    #region Panel Population Utility Functions
    /// <summary>
    /// Uses screen corners (0,0) and (pixelWidth, pixelHeight); world x and y are handed out
    /// crossed over to the side names.
    /// </summary>
    public void GetCameraBounds(out float leftSide, out float rightSide, out float bottomSide, out float topSide)
    {
        Vector3 bottomLeft = GameUI.SceneCamera.ScreenToWorldPoint(new Vector3(0, 0));
        Vector3 topRight = GameUI.SceneCamera.ScreenToWorldPoint(new Vector3(GameUI.SceneCamera.pixelWidth,
            GameUI.SceneCamera.pixelHeight));

        rightSide = bottomLeft.y;
        leftSide = topRight.y;
        bottomSide = bottomLeft.x;
        topSide = topRight.x;
    }

    public void SetText(string key)
    {
        titleTextLabel.localizationKey = key;
        titleTextLabel.Refresh();
    }
    
    public virtual GameObject BuildCollectionsPanel(string key)
    {
        GameObject newPanel = Instantiate(collectionPanel, Vector3.one * 1000f, Quaternion.identity) as GameObject;
        UICollectionsPanel newScript = newPanel.GetComponent<UICollectionsPanel>();
        newPanel.transform.parent = this.transform;
        panelList.Add(newPanel);
        // ^^^ This new panel is a clone of the starting idol ^^^

        // Check availability of the artwork
        // This bool determines if the artwork needs to be updated or not
        if(collectionsUnlocked != null && collectionsUnlocked.Length > 0)
        {
            for (int i = 0; i < collectionsUnlocked.Length; i++)
            {
                if (collectionsUnlocked[i] == key)
                {
                    newScript.isAvailable = true;
                    break;
                }
            }
        }

        newScript.UpdatePanelInfo(key);
        
        newScript.thumbSprite.sprite = GetCollectionThumb(key, newScript.isAvailable);
        
        // Button keys are "k" plus the collection key; a duplicate key throws when added to
        // ButtonList.
        ButtonList.Add("k" + key, newPanel.GetComponent<UIButton>());

        // Locked panels, or all panels when allowBacking is off, only play a refusal sound and
        // fire on press rather than release.
        if (newScript.isAvailable && allowBacking)
        {
            AddButtonListener(("k" + key), () => { ActivatePanel(newScript.targetAsset, newPanel); }, HitPhase.up);
        }
        else
        {
            AddButtonListener(("k" + key), () => { FailActivatePanel(newPanel); }, HitPhase.down);
            if (newScript as UIMusicCollectionsPanel)
            {
                (newScript as UIMusicCollectionsPanel).soundTestButton.SetActive(false);
            }
        }

        return newScript.gameObject;
    }

    protected virtual Sprite GetCollectionThumb(string name, bool isAvailable)
    {
        string path = "Collections/";
        // A key with none of the C, M or N prefixes loads straight from "Collections/" with no
        // subfolder.
        if (name.StartsWith("C") || name.StartsWith("c"))
        {
            path += "artwork_thumbs/";
        }
        else if (name.StartsWith("M") || name.StartsWith("m"))
        {
            path += "music_thumbs/";
        }
        else if(name.StartsWith("n") || name.StartsWith("N"))
        {
            path += "special_thumbs/";
        }
                
        if(isAvailable)
        {
            path += name;
        }
        else
        {
            // Locked items all share the "Unknown" thumbnail in their folder.
            path += "Unknown";
        }
		
        return Resources.Load<Sprite>(path);
    }

    public virtual void FailActivatePanel(GameObject panel)
    {
        SoundPlayer.PlaySound("momo_cant_transform");
        SetActiveButton(panel.GetComponent<UIButton>());
    }

    // Tells us if the thumbnail needs to become the artwork, then sends us off to open/close the full-size version
    public virtual void ActivatePanel(string assetID, GameObject panel)
    {
        if(!CheckOpen())
        {
            return;
        }

        // Remove previous
        if (lastActivePanel)
        {
            lastActivePanel.GetComponent<UICollectionsPanel>().Deactivate();
        }

        lastActivePanel = panel; // Set current

        panel.GetComponent<UICollectionsPanel>().Activate();
        SetActiveButton(panel.GetComponent<UIButton>());
    }
    #endregion

    #region Web Communication
    /// <summary>
    /// An empty list is refused and leaves the earlier collections in place.
    /// </summary>
    public bool SetCollection(List<string> collection)
    {
        if(collection.Count == 0) { return false; }
        
        availableCollections = collection.ToArray();
        return true;
    }
    #endregion

    #region Flip Collage Utilities
    /// <summary>
    /// Flips the pag eleft.
    /// </summary>
    /// <param name="buttonPushed">If set to <c>true</c> it means that we've pressed the button, otherwise we're 
    /// forcing it to flip</param>
    protected void PageLeft(bool buttonPushed = true)
    { // This only interacts with the left and right shoulder buttons
        if (currentPage > 0)
        {
            currentPage--;
            currentButton.SetState(ButtonStates.Normal);
            currentButton.SetMode(ButtonModes.Up);
            // Switching states back pops the Collection back to norm
            desiredPagePosition += new Vector3(pageIndent, 0, 0);
            // A forced flip moves the page but leaves the button map and selection untouched.
            if (buttonPushed)
                BuildPageMap(-1);
        }
    }

    protected void PageRight(bool buttonPushed = true)
    { // This only interacts with the shoulder buttons
        if (currentPage < pageList.ToArray().Length - 1)
        {
            currentPage++;
            currentButton.SetState(ButtonStates.Normal);
            currentButton.SetMode(ButtonModes.Up);
            desiredPagePosition -= new Vector3(pageIndent, 0, 0);
            if (buttonPushed)
                BuildPageMap(1);
        }
    }

    protected void AutoPage()
    {
        if(activePanel != null && activePanel.pageIndex != currentPage)
        {
            SetPage(activePanel.pageIndex);
        }
    }

    private UICollectionsPanel GetRightmostTile()
    {
        return pageScripts[currentPage].FindRightmostPanel();
    }

    private UICollectionsPanel GetLeftmostTile()
    {
        return pageScripts[currentPage].FindLeftmostPanel();
    }
    #endregion

    /// <summary>
    /// currentPage resets, but desiredPagePosition and the page holder keep their place until
    /// SetPage or a flip.
    /// </summary>
    public override void OnClose()
    {
        currentPage = 0;
        base.OnClose();
        RemoveButtonListener("BackButton", Cancel, HitPhase.up);
    }

    public override void Cancel()
    {
        // Close itself and open up the Collections Window
        if (!CheckOpen()) //if we aren't open yet
        {
            return;
        }

        currentButton.SetState(ButtonStates.Normal);
        currentButton.SetMode(ButtonModes.Up);

        firstLoad = true;


        CloseWindow();

        mainmenu.activeWindow = mainmenu.collectionsWindow; //transition to the collections window from the main menu
        mainmenu.OpenWindow("CollectionsWindow");
    }
    
    #region Control Functions
    protected void BuildPageMap(int direction = 0)
    {
        IButton setActive = currentButton;
        BuildButtonMap();
        
        GetButton("BackButton").buttonMap.yControl = null;
        GetButton("BackButton").buttonMap.xControl = null;
        // Builder in direction-dependent part
        if (direction == 0)
        {
            // Direction 0 selects the first child of the page; an empty page would throw here.
            setActive = pageList[currentPage].transform.GetChild(0).gameObject.GetComponent<UIButton>();
        }
        else if (direction < 0)
        {
            // Coming from the right page, selection lands on the tile nearest that edge, and
            // likewise below for the left.
            setActive = GetRightmostTile().GetComponent<UIButton>();
        }
        else if(direction > 0)
        {
            setActive = GetLeftmostTile().GetComponent<UIButton>();
        }

        SetActiveButton(setActive);
    }

    protected void SetPage(int setPage)
    {
        // Sets the target outright instead of stepping, so any page can be reached in one move.
        currentPage = setPage;
        desiredPagePosition = new Vector3(pageIndent * -currentPage, 0f);
    }
    #endregion
}
