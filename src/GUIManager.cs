/*
 * Holds the UI fonts, upper-case flags and colors as a scene singleton that other UI code reads by
 * font type or color index. The first instance to wake becomes Instance; later instances keep
 * running but are not reachable through it.
 */
using UnityEngine;
using BitStrap;
using UnityEngine.UI;

/// <summary>
/// Controls all the GUI numbers:
/// Fonts and colors to use on the GUI
/// </summary>
public class GUIManager : MonoBehaviour
{
    // Singelton design pattern
    static GUIManager instance = null;
    public static GUIManager Instance
    {
        get { return instance; }
    }

    public Font commonFont;
    public Font[] fonts = new Font[4];
    public bool[] fontsToUpper = new bool[4];
    public Color[] colors = new Color[10];

    public enum FontType
    {
        MAIN = 0,
        HEADER = 1,
        BUTTON = 2,
        MENU_BUTTON = 3
    }
    
    /// <summary>
    /// Inspector button that copies commonFont into every font slot.
    /// </summary>
    [BitStrap.Button]
    public void UpdateAllFonts()
    {
        for (int i = 0; i < fonts.Length; i++)
        {
            fonts[i] = commonFont;
        }
    }

    [Header("Test Colors")]
    public int testColorId = 5;
    public Color[] testColors = new Color[5];
    private int currentTestColor = 0;
    
    [Space(10)]
    public int testColorId2 = 5;
    public Color[] testColors2 = new Color[5];
    private int currentTestColor2 = 0;

    private GUIManager()
    {
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void Update()
    {
    }

    public Font GetFont(FontType type)
    {
        // The enum value is the array index, so fonts and fontsToUpper need at least four entries,
        // one per FontType.
        return fonts[(int)type];
    }

    public bool GetFontToUpper(FontType type)
    {
        return fontsToUpper[(int)type];
    }

    public Color GetColor(int id)
    {
        // Indexes colors directly; the default array holds 10 entries, ids 0 to 9.
        return colors[id];
    }
}
