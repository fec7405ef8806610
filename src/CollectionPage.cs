using UnityEngine;

/// <summary>
/// A page of collection panels, with lookups for its outer panels by world x position.
/// </summary>
public class CollectionPage : MonoBehaviour
{
    private UICollectionsPanel[] panels; //all collections panels on the page
    public UICollectionsPanel[] Panels { get { return panels; } private set { panels = value; } } //public getter, private setter

    // Use this for initialization
	public void Init ()
    {
        //grab all collection panels on the page
        Panels = GetComponentsInChildren<UICollectionsPanel>();  
	}

    //Find the leftmost panel on a page, based on x position
    public UICollectionsPanel FindLeftmostPanel()
    {
        if (Panels == null || Panels.Length <= 0) //since Init() is called before exiting a page, its possible for this to be called when Panels are null
            Init(); 

        // Panels[0] seeds the search; a page with no panels after Init throws here.
        float leftmostPosition = Panels[0].transform.position.x;
        UICollectionsPanel leftmostPanel = Panels[0];

        foreach (UICollectionsPanel panel in Panels)
        {
            // Strict comparison keeps the first panel found when two share the same x.
            if (panel.transform.position.x < leftmostPosition)
            {
                leftmostPosition = panel.transform.position.x;
                leftmostPanel = panel;
            }
        }

        return leftmostPanel;
    }

    //Find the rightmost panel on a page, based on x position
    public UICollectionsPanel FindRightmostPanel()
    {
        if (Panels == null || Panels.Length <= 0) //since Init() is called before exiting a page, its possible for this to be called when Panels are null
            Init();

        float rightmostPosition = Panels[0].transform.position.x;
        UICollectionsPanel rightmostPanel = Panels[0];

        foreach (UICollectionsPanel panel in Panels)
        {
            // Same rule as the leftmost search: ties keep the earlier panel.
            if (panel.transform.position.x > rightmostPosition)
            {
                rightmostPosition = panel.transform.position.x;
                rightmostPanel = panel;       
            }
        }

        return rightmostPanel;
    }
}
