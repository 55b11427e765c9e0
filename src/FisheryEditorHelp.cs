/*
 * Pages through a list of help panels with next and previous buttons, showing one page at a time.
 * Each move first calls HidePages, which hides every page and re-enables both buttons. It then
 * shows the new page and hides whichever button would step past either end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FisheryEditorHelp : MonoBehaviour
{
    public List<GameObject> helpPages = new List<GameObject>();
    public Button nextBtn;
    public Button prevBtn;
    [BitStrap.ReadOnly]
    public int currentPage;

    /// <summary>
    /// Starts on the first page with the previous button hidden, so the list needs at least one
    /// page.
    /// </summary>
    void Start()
    {
        HidePages();
        helpPages[0].SetActive(true);
        prevBtn.gameObject.SetActive(false);
    }

    public void NextPage()
    {
        HidePages();
        currentPage++;
        helpPages[currentPage].SetActive(true);
        if(currentPage == helpPages.Count-1)
        {
            nextBtn.gameObject.SetActive(false);
        }
    }

    public void PrevPage()
    {
        HidePages();
        currentPage--;
        helpPages[currentPage].SetActive(true);
        if (currentPage == 0)
        {
            prevBtn.gameObject.SetActive(false);
        }
    }

    public void HidePages()
    {
        for (int i = 0; i < helpPages.Count; i++)
        {
            helpPages[i].SetActive(false);
        }
        nextBtn.gameObject.SetActive(true);
        prevBtn.gameObject.SetActive(true);
    }
}
