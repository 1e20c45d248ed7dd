/*
 * Stores one "already shown" flag per learning type and builds the header and body text for each
 * type. ShowLearning is the entry point: it gets the text from GetLearningData, finds the Learning
 * component at "Learning/LearningBackground" under the object tagged "InGameButtons", and passes
 * the text, delay and setTriggered on to it. The flag array is shared static state: Learning calls
 * SetLearningTriggered when a screen actually opens, LearningTrigger reads IsLearningTriggered
 * before asking, and the Get/Set/Reset methods let other code read, replace or clear the whole
 * array.
 */
using UnityEngine;

public static class LearningCenter
{
	/// <summary>
	/// None must stay last, because its integer value sizes the flag array and is the upper bound
	/// in SetLearningTriggered. A new type added before None is covered automatically; one added
	/// after None is neither stored nor accepted.
	/// </summary>
	public enum LearningType{Moving, Fire, Grenades, Bazookas, ChaingingHeavyWeapons, Medevac, Paratroopers, SupplyDrop, Map, CommandPoints, BuyCommandPoints, DogTags, Extraction, AirStrike, None};
    
    public struct LearningData
    {
    	public string header;
        public string text;
        public Texture pic;
    }
    
    /// <summary>
    /// The array has None + 1 slots: 14 real types plus None gives 15 flags, indices 0 to 14. All
    /// start false.
    /// </summary>
    private static bool[] isLearningTriggered = new bool[(int)LearningType.None + 1];
    
    /// <summary>
    /// The index is read directly, so the type's value must fall inside the current array, whose
    /// length SetIsLearningTriggered can change.
    /// </summary>
    public static bool IsLearningTriggered(LearningType learningType)
    {
        if(isLearningTriggered[(int)learningType]) 
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Replaces the array with a new all-false one of the default size, 15 slots, whatever length
    /// it had before.
    /// </summary>
    public static void ResetIsLearningTriggered()
    {
        isLearningTriggered = new bool[(int)LearningType.None + 1];
    }
    
    /// <summary>
    /// Returns the live array itself, since arrays are reference types, so any write by the caller
    /// changes the stored flags at once.
    /// </summary>
    public static bool[] GetIsLearningTriggered()
    {
        return isLearningTriggered;
    }
    
    /// <summary>
    /// Copies the flags one by one, so later edits to boolArray do not reach the stored state. The
    /// new length follows the input: a 10-element array makes lookups for types 10 and above go out
    /// of range. A null argument throws when Length is read.
    /// </summary>
    public static void SetIsLearningTriggered(bool[] boolArray)
    {
        isLearningTriggered = new bool[boolArray.Length];
        
        for(int i = 0; i < boolArray.Length; i++)
        {
            isLearningTriggered[i] = boolArray[i];
        }
    }
    
    /// <summary>
    /// Only types 0 to 13 are recorded. None (14), and any cast value outside the enum, is ignored
    /// and never set to true.
    /// </summary>
    public static void SetLearningTriggered(LearningType learningType)
    {
        if((int)learningType >= 0 && (int)learningType < (int)LearningType.None)
        {
            isLearningTriggered[(int)learningType] = true;
        }
    }
    
    //Shows the learning screen
    public static void ShowLearning(LearningType learningType, bool setTriggered, bool show, float delay)
    {
        //Get the text
        LearningData learningData = GetLearningData(learningType);
        
        //Should it be shown?
        if(show)
        {
            //Get the object
            GameObject uiObject = GameObject.FindGameObjectWithTag("InGameButtons");
            
            // Each lookup is checked for null, so if the UI object, child path or component is
            // missing, nothing is shown and no flag is set, because setting happens only inside
            // Learning's show path.
            if(uiObject != null)
            {
                Transform learningScriptObjectTransform = uiObject.transform.Find("Learning/LearningBackground");
                
                if(learningScriptObjectTransform != null)
                {
                    Learning learningScript = learningScriptObjectTransform.transform.GetComponent<Learning>();
                    
                    if(learningScript != null)
                    {
                        learningScript.ShowLearningScreen(learningData.header, learningData.text, delay, setTriggered, learningType);
                    }
                }
            }
        }
    }
    
    //Returns the text
    public static LearningData GetLearningData(LearningType learningType)
    {
        // A fresh struct each call: header, text and pic stay null until a case fills them.
        LearningData learningData = new LearningData();
        
        // Each real type maps to a pair of TextManager keys, one for the header and one for the
        // text. Every case, including default, also assigns a new Texture to pic.
        switch(learningType)
        {
            case LearningType.Moving:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_MOVING");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_MOVING");
                learningData.pic = new Texture();
                break;
            case LearningType.Fire:
           		learningData.header = TextManager.GetText("TUTORIAL_HEADER_FIRE");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_FIRE");
                learningData.pic = new Texture();
                break;
            case LearningType.Grenades:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_GRENADES");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_GRENADES");
                learningData.pic = new Texture();
                break;
            case LearningType.Bazookas:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_BAZOOKAS");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_BAZOOKAS");
                learningData.pic = new Texture();
                break;
            case LearningType.ChaingingHeavyWeapons:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_CHANGING_HEAVY_WEAPONS");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_CHANGING_HEAVY_WEAPONS");
                learningData.pic = new Texture();
                break;
            case LearningType.Medevac:
    			learningData.header = TextManager.GetText("TUTORIAL_HEADER_MEDEVAC");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_MEDEVAC");
                learningData.pic = new Texture();
                break;
            case LearningType.Paratroopers:
    			learningData.header = TextManager.GetText("TUTORIAL_HEADER_PARATROOPERS");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_PARATROOPERS");
                learningData.pic = new Texture();
                break;
            case LearningType.SupplyDrop:
    			learningData.header = TextManager.GetText("TUTORIAL_HEADER_SUPPLY_DROP");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_SUPPLY_DROP");
                learningData.pic = new Texture();
                break;
            case LearningType.Map:
    			learningData.header = TextManager.GetText("TUTORIAL_HEADER_MAP");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_MAP");
                learningData.pic = new Texture();
                break;
            case LearningType.CommandPoints:
    			learningData.header = TextManager.GetText("TUTORIAL_HEADER_COMMAND_POINTS");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_COMMAND_POINTS");
                learningData.pic = new Texture();
                break;
            case LearningType.BuyCommandPoints:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_BUY_COMMAND_POINTS");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_BUY_COMMAND_POINTS");
                learningData.pic = new Texture();
                break;
            case LearningType.DogTags:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_DOG_TAGS");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_DOG_TAGS");
                learningData.pic = new Texture();
                break;
            case LearningType.Extraction:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_EXTRACTION");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_EXTRACTION");
                learningData.pic = new Texture();
                break;
            case LearningType.AirStrike:
            	learningData.header = TextManager.GetText("TUTORIAL_HEADER_AIR_STRIKE");
                learningData.text = TextManager.GetText("TUTORIAL_TEXT_AIR_STRIKE");
                learningData.pic = new Texture();
                break;
            // Reached for None and for any cast integer that matches no case. It returns empty
            // strings rather than null, so callers can still assign them to text fields.
            default:
            	learningData.header = string.Empty;
                learningData.text = string.Empty;
                learningData.pic = new Texture();
                break;
        };
        
        return learningData;
    }
}
