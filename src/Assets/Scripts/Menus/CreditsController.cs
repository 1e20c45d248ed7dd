/*
 * Builds and auto-scrolls the credits list. Start resets scrolling and calls InitCreditsList.
 * InitCreditsList loads the Credits text resource into creditsList, turns each line into a title
 * row or a name row, then appends killed-in-action soldiers and blank padding. Update advances the
 * scroll by a speed that ramps back to full within a second after a touch; OnInput, registered in
 * Awake, zeroes that speed on press.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class CreditsController : MonoBehaviour {

	private List<String> creditsList = new List<String>();

    public GameObject scrollList;
    public float autoScrollSpeed;
    public Color fontColor;
    public GameObject EmptyCreditsTitleItemGO;
    public GameObject EmptyCreditsNameItemGO;
    private const string creditsNameLocalization = "CREDITS_NAME_";
    private const string creditsTitleLocalization = "CREDITS_TITLE_";
    private const int numberOfCreditsEntries = 8;
    private const int numberOfTesters = 15;
    private bool autoScrollStarted;

    private UIScrollList hook;
    private bool buttonDown = false;
    private float speed;
	
    void Awake()
    {
        hook = scrollList.GetComponent<UIScrollList>();
        hook.SetInputDelegate(new EZInputDelegate(OnInput));
    }
	
    private void LoadCredits(){
        string languagePath = "Languages/" + "Credits";
        TextAsset txtAsset = (TextAsset)Resources.Load(languagePath, typeof(TextAsset));
        if(txtAsset == null)
        {
            Debug.Log(languagePath + " file not found.");
            return;
        }

        StringReader reader = new StringReader(txtAsset.text);
             
        // Lines starting with // are skipped. In a line longer than 7 characters that holds
        // CREDITS_, everything from the first CREDITS_ to the end of the trimmed line is taken as
        // the key and replaced by its text. For example, '  +H1 CREDITS_TITLE_1' yields the key
        // CREDITS_TITLE_1 and keeps the +H1 prefix.
        for (string line = reader.ReadLine (); line != null; line = reader.ReadLine ())
        {
            if (line.Length > 1 && line.Substring(0,2) == "//"){
                continue;
            }
            if(line.Length > 7 && line.Contains("CREDITS_"))
            {
                int stringStart = line.Trim().IndexOf("CREDITS_");
                string lineTrim = line.Trim();
                //get localization key
                string localizeKey = lineTrim.Substring(stringStart, lineTrim.Length-stringStart);
                line = line.Replace(localizeKey, TextManager.GetText(localizeKey));
                creditsList.Add(line); 
            }
            else
            {
                creditsList.Add(line);
            }
        }  
    }


    private void InitCreditsList()
    {
        //Load credits from file
        LoadCredits();

        GameObject itemGO;

        string text;
        foreach(string textFromList in creditsList)
        {
            // '+H1' marks a heading: the text from index 4 onward, past the marker and one
            // separator, becomes a title row, so '+H1 Team' shows 'Team'.
            if (textFromList.Length >3 && textFromList.Substring(0,3) == "+H1")
            {
                text = textFromList.Substring(4);
                itemGO = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
                itemGO.transform.Find("TextGO").GetComponent<SpriteText>().Text = text;
                itemGO.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
                hook.AddItem(itemGO);

                continue;
            }
            
            //Normal font
            text = textFromList;
            // Blank lines still get a row, holding a single space.
            if (text.Length == 0)
            {
                text = " ";
            }
            itemGO = Instantiate(EmptyCreditsNameItemGO) as GameObject;
            itemGO.transform.Find("TextGO").GetComponent<SpriteText>().Text = text;
            itemGO.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
            hook.AddItem(itemGO);

        }

        //Killed in action
        SoldierStorage.SoldierData[] topSoldiers = SoldierStorage.GetTopSoldiers(30);
        // The blank rows and the KILLED_IN_ACTION heading are added whenever any top soldier is
        // returned, but only soldiers marked dead are listed under the heading.
        if (topSoldiers.Length > 0){
            GameObject titleItemGO = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
            titleItemGO.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
            titleItemGO.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
            hook.AddItem(titleItemGO);
            titleItemGO = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
            titleItemGO.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
            titleItemGO.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
            hook.AddItem(titleItemGO);
                                    
            GameObject itemGO2 = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
            itemGO2.transform.Find("TextGO").GetComponent<SpriteText>().Text = TextManager.GetText("KILLED_IN_ACTION");
            itemGO2.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
            hook.AddItem(itemGO2);

            titleItemGO = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
            titleItemGO.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
            titleItemGO.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
            hook.AddItem(titleItemGO);
            
            for (int i = 0; i < topSoldiers.Length; i++){
                if(!topSoldiers[i].isDead){
                    continue;
                }
                GameObject soldierItemGO = Instantiate(EmptyCreditsNameItemGO) as GameObject;
                soldierItemGO.transform.Find("TextGO").GetComponent<SpriteText>().Text = topSoldiers[i].name;
                soldierItemGO.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
                hook.AddItem(soldierItemGO);
            }
        }

        //Add padding before restart
        for (int i = 1; i < 9; i++)
        {
            GameObject itemGO1 = Instantiate(EmptyCreditsNameItemGO) as GameObject;
            itemGO1.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
            itemGO1.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
            hook.AddItem(itemGO1);
        }
        
    }
	
    /// <summary>
    /// With speed at 0, the list does not move on the first frame. Its first pass runs from -1 to
    /// 1, and later passes restart at 0.
    /// </summary>
    void Start() {
        this.speed = 0.0f;
        hook.ScrollPosition = -1;
        InitCreditsList();
    }

    void BackButton() {
        MenuProperties.popMenu();
    }
	
    void Update()
    {   
        if (!this.autoScrollStarted)
        {
            autoScrollStarted = true;
        }

        if (!hook.IsDragging)
        {
            // Each frame adds autoScrollSpeed*deltaTime/100*speed; with autoScrollSpeed 2, speed 1
            // and 0.02 s frames, that is 0.0004 per frame.
            hook.ScrollPosition += (autoScrollSpeed * Time.deltaTime / 100 * speed);
            if (hook.ScrollPosition > 1.0f)
            {
                hook.ScrollPosition = 0.0f;
            }
        }

        // speed grows by deltaTime while nothing is pressed and is capped at 1, so it takes about
        // one second to return to full speed.
        if (!buttonDown)
        {
            speed += Time.deltaTime;
        }

        if (speed > 1)
        {
            speed = 1;
        }
    }

    /// <summary>
    /// PRESS stops scrolling at once and holds the ramp; RELEASE, RELEASE_OFF or TAP let the ramp
    /// resume.
    /// </summary>
    private void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            speed = 0;
            buttonDown = true;
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            buttonDown = false;
        }
    }
}
