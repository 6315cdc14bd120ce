/*
 * Runs a nine-box lucky draw board that hands out Soul, Food and Cube rewards and, by chance,
 * unlocks a hero. Awake builds the boxes. Start reads the player level, derives the chapter and
 * the box counts per type, builds the hero candidate lists and deals the first board. Each click
 * goes through OnClickDraw to OpenHero or OpenBox, and opened boxes are counted by CheckResetBox.
 * When all nine are opened or the X button is pressed, ResetBoxDraw deals new contents and GetHero
 * picks the next pending hero.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LuckyDrawManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it is null until this component has awakened.
    /// </summary>
    public static LuckyDrawManager instances;


    public bool isOpeningHero = false;

    private GameObject ContainerBox;
    /// <summary>
    /// Its length of 9 sets the board size: the boxes built, the opens needed before an automatic
    /// reset, and the Food count left after Soul and Cube.
    /// </summary>
    private GameObject[] BoxDraws = new GameObject[9];


    /// <summary>
    /// True from OpenBox until UpdateCollection grants the reward; ClickButtonX refuses to reset
    /// the board meanwhile.
    /// </summary>
    [HideInInspector]
    public bool isBoxOpening = false;
    [HideInInspector]
    public bool isResetDraw = false;

    public GameObject prefabsBoxDraw;
    public GameObject prefabsEffect;


    /// <summary>
    /// Boxes opened since the last reset; CheckResetBox deals a new board when this reaches
    /// BoxDraws.Length.
    /// </summary>
    public int numBoxOpen;
    /// <summary>
    /// Stored level minus one, so level 1 maps to 0; GetNodeChap divides it by 40 to get the
    /// chapter.
    /// </summary>
    int LevelPlayer;
    int numBoxSoul;
    int numBoxFood;
    int numBoxCube;

    int numChapter;

    /// <summary>
    /// Hero IDs are 1-based indexes into Db.heroes and heroInfoData; 0 means no hero.
    /// </summary>
    public int IDHeroGift;
    public int IDHeroOpen;
    public float RandomOpen;

    /// <summary>
    /// Every slot index; ResetBoxDraw copies these into list, and each placed box removes its index
    /// so no slot is filled twice.
    /// </summary>
    int[] array = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
    List<int> list = new List<int>();

    public List<Hero> ListHeroTemp = new List<Hero>();

    /// <summary>
    /// Chapter hero lists waiting their turn; GetHero pops the next one when ListHeroTemp runs
    /// empty.
    /// </summary>
    Stack<List<Hero>> StackHero = new Stack<List<Hero>>();

    ConnectData Db
    {
        get
        {
            return ConnectData.instance;
        }

    }
    /// <summary>
    /// Creates nine boxes under the TableContent object, named BoxDraw1 to BoxDraw9, each given its
    /// 1-based number as typeBox.
    /// </summary>
    void Awake()
    {
        instances = this;
        ContainerBox = GameObject.Find("TableContent");
        for (int i = 0; i < BoxDraws.Length; i++)
        {
            GameObject childObj = NGUITools.AddChild(ContainerBox, prefabsBoxDraw);
            childObj.name = "BoxDraw" + (i + 1);
            childObj.GetComponent<BoxDraw>().typeBox = (i + 1).ToString();
            BoxDraws[i] = childObj;
        }

    }
    // Use this for initialization
    void Start()
    {
        // The key has to exist before the encrypted Level can be read.
        EncryptedPlayerPrefs.CreateKey();
        LevelPlayer = EncryptedPlayerPrefs.GetInt("Level") - 1;

        // GetNodeChap must run first, because it sets numChapter for GetListHeroOpen and the box
        // counts for ResetBoxDraw.
        GetNodeChap();
        GetListHeroOpen();


        ResetBoxDraw(false);
    }
    /// <summary>
    /// id is the clicked box's slot; _numDraw is matched against the hero's DrawValue, while
    /// _valueDraw is the amount passed to OpenBox.
    /// </summary>
    public void OnClickDraw(int id, string _typeDraw, int _numDraw, int _valueDraw)
    {
        // A gift hero takes priority and is granted from any box. The pending hero only appears
        // when the box type and amount match its draw settings and a fresh roll falls within
        // DrawPercent.
        if (IDHeroGift != 0)
        {
            OpenHero(id, IDHeroGift);
            return;
        }

        if (IDHeroOpen != 0)
        {

            float valueTemp = UnityEngine.Random.Range(0, 100f);

            // IDs are 1-based, hence IDHeroOpen - 1. A failed match or roll leaves the hero
            // pending, and the box opens normally.
            if (Db.heroes[IDHeroOpen - 1].DrawType == _typeDraw && Db.heroes[IDHeroOpen - 1].DrawValue == _numDraw && valueTemp <= Db.heroes[IDHeroOpen - 1].DrawPercent)
            {
                OpenHero(id, IDHeroOpen);
                return;
            }

        }

        OpenBox(id, _typeDraw, _valueDraw);
    }

    /// <summary>
    /// Clears the board, then places Soul, then Food, then Cube boxes into randomly chosen free
    /// slots, using the counts from GetNodeChap.
    /// </summary>
    private void ResetBoxDraw(bool _isEffect)
    {
        isResetDraw = true;
        numBoxOpen = 0;
        for (int i = 0; i < BoxDraws.Length; i++)
        {
            BoxDraws[i].GetComponent<BoxDraw>().ResetBox(i, _isEffect);
        }
        list.AddRange(array);
        // Without draw rows the boxes stay empty, and the method returns before a hero is chosen.
        if (ConnectData.instance.draws.Count <= 0)
        {
            Debug.LogError("tbl_draw is null: levelPlayer > level in tbl_draw");
            return;
        }
        if (numBoxSoul > 0)
            for (int i = 0; i < numBoxSoul; i++)
            {
                int index = list[UnityEngine.Random.Range(0, list.Count)];
                setContentBox(BoxDraws[index], "Soul", index);
                list.Remove(index);
            }
        if (numBoxFood > 0)
            for (int i = 0; i < numBoxFood; i++)
            {
                int index = list[UnityEngine.Random.Range(0, list.Count)];
                setContentBox(BoxDraws[index], "Food", index);
                list.Remove(index);
            }
        if (numBoxCube > 0)
            for (int i = 0; i < numBoxCube; i++)
            {
                int index = list[UnityEngine.Random.Range(0, list.Count)];
                setContentBox(BoxDraws[index], "Cube", index);
                list.Remove(index);
            }


        ButtonBuyTicket.instances.ShowButtonX(true);
        // Runs at the end of every reset, so a new candidate is chosen whenever none is pending.
        GetHero();
        isResetDraw = false;
    }

    /// <summary>
    /// Rolls a tier from 1 to 6 with getValueBox against the type's percentages in the first five
    /// draw rows, then reads the amount from row tier - 1. Tier 6 therefore reads draws[5].
    /// </summary>
    private void setContentBox(GameObject obj, string _typeBox, int _index)
    {
        int numRan = 0;
        int valueBox = 0;

        if (_typeBox == "Soul")
        {
            numRan = getValueBox(Db.draws[0].Soul_Percent,
                                 Db.draws[1].Soul_Percent,
                                 Db.draws[2].Soul_Percent,
                                 Db.draws[3].Soul_Percent,
                                 Db.draws[4].Soul_Percent);
            valueBox = Db.draws[numRan - 1].Soul;

        }
        if (_typeBox == "Food")
        {
            numRan = getValueBox(Db.draws[0].Food_Percent,
                                 Db.draws[1].Food_Percent,
                                 Db.draws[2].Food_Percent,
                                 Db.draws[3].Food_Percent,
                                 Db.draws[4].Food_Percent);
            valueBox = Db.draws[numRan - 1].Food;

        }
        if (_typeBox == "Cube")
        {
            numRan = getValueBox(Db.draws[0].Cube_Percent,
                                 Db.draws[1].Cube_Percent,
                                 Db.draws[2].Cube_Percent,
                                 Db.draws[3].Cube_Percent,
                                 Db.draws[4].Cube_Percent);
            valueBox = Db.draws[numRan - 1].Cube;

        }
        obj.GetComponent<BoxDraw>().SetContent(_typeBox, numRan, valueBox);

    }

    /// <summary>
    /// Plays the effect at the box and calls JSFRelay.UpdateTicket. The grant and the open count
    /// are deferred to UpdateCollection two seconds later.
    /// </summary>
    public void OpenBox(int i, string type, int num)
    {

        if (!isBoxOpening)
        {
            isBoxOpening = true;
        }

        Transform effect = PoolManager.Pools["table"].Spawn(prefabsEffect.transform, BoxDraws[i].transform.position, Quaternion.identity);
        effect.transform.localScale = Vector3.zero;
        effect.GetComponent<ShowEffectDraw>().SetContent(type, num.ToString());
        JSFRelay.UpdateTicket(1, false, true);
        StartCoroutine(UpdateCollection(type, num, 2.0f));
    }
    /// <summary>
    /// OpenHero counts its box at once, while OpenBox counts only after UpdateCollection's delay.
    /// </summary>
    private void CheckResetBox()
    {
        numBoxOpen++;
        if (numBoxOpen == BoxDraws.Length)
        {
            ButtonBuyTicket.instances.ShowButtonX(false);
            ResetBoxDraw(false);
        }
    }
    /// <summary>
    /// Pushes numChapter's heroes, then, from chapter 2 on, the previous chapter's heroes, skipping
    /// empty lists. The last push is popped first, so for numChapter 3 the chapter 2 heroes are
    /// drawn before the chapter 3 heroes.
    /// </summary>
    private void GetListHeroOpen()
    {
        List<Hero> arrTempOld = new List<Hero>();
        List<Hero> arrTempCurent = new List<Hero>();


        IDHeroGift = Db.GetIDHeroGift(LevelPlayer);
        Db.GetHeroChap(arrTempOld, numChapter, LevelPlayer);
        if (arrTempOld.Count > 0)
        {
            StackHero.Push(arrTempOld);

        }
        if (numChapter > 1)
        {
            Db.GetHeroChap(arrTempCurent, numChapter - 1, LevelPlayer);

        }
        if (arrTempCurent.Count > 0)
        {
            StackHero.Push(arrTempCurent);

        }
        if (StackHero.Count > 0)
        {
            ListHeroTemp = StackHero.Peek();
            StackHero.Pop();
        }

    }
    /// <summary>
    /// Hero 0 owns the band from PercentOpen[0] up to 100, and hero i owns from its own PercentOpen
    /// up to hero i-1's. With cuts 50, 25 and 0, a roll of 60 picks the first hero, 30 the second
    /// and 10 the third.
    /// </summary>
    private void GetHero()
    {
        // The chosen hero stays pending until UpdateDataHeroNew clears IDHeroOpen, so board resets
        // in between keep the same candidate.
        if (IDHeroOpen != 0) return;

        if (ListHeroTemp.Count == 0 && StackHero.Count == 0)
        {
            return;
        }
        if (ListHeroTemp.Count == 0)
        {
            ListHeroTemp = StackHero.Peek();
            StackHero.Pop();
        }
        RandomOpen = UnityEngine.Random.Range(0, 100f);



        // The cut points are recomputed on every draw because UpdateDataHeroNew may have removed a
        // hero since the last call.
        SetPercentHero(ListHeroTemp);

        for (int i = 0; i < ListHeroTemp.Count; i++)
        {
            if (i == 0 && RandomOpen <= 100 && RandomOpen >= ListHeroTemp[i].PercentOpen)
            {
                IDHeroOpen = ListHeroTemp[i].ID;
                break;
            }
            else
                if (i > 0 && RandomOpen < ListHeroTemp[i - 1].PercentOpen && RandomOpen >= ListHeroTemp[i].PercentOpen)
            {
                IDHeroOpen = ListHeroTemp[i].ID;
                break;

            }
            else
                    if (i == ListHeroTemp.Count - 1 && RandomOpen >= 0 && RandomOpen >= ListHeroTemp[i - 1].PercentOpen)
            {
                IDHeroOpen = ListHeroTemp[i].ID;
                break;

            }


        }
    }

    private void SetPercentHero(List<Hero> _list)
    {
        if (_list.Count == 0) return;
        int total = 0;
        foreach (Hero item in _list)
        {
            total += item.ValueOpen;
        }
        // With a total of 0 there is no weight to share, and the PercentOpen values are left as they
        // were.
        if (total > 0)
        {
            for (int j = 0; j < _list.Count; j++)
            {
                if (j == 0)
                {
                    // PercentOpen values form descending cut points from 100 toward 0, each hero's
                    // slice sized by its share of the total ValueOpen. For example, values 2, 1
                    // and 1 give 50, 25 and then 0 for the last hero, which also absorbs any
                    // rounding remainder.
                    _list[j].PercentOpen = 100 - ((float)_list[j].ValueOpen / total) * 100;
                }
                if (j > 0)
                {
                    _list[j].PercentOpen = _list[j - 1].PercentOpen - ((float)_list[j].ValueOpen / total) * 100;

                }
                if (j == _list.Count - 1)
                {
                    _list[j].PercentOpen = 0;
                }


            }
        }
    }
    /// <summary>
    /// Shows the hero image effect and dialog at once and unlocks the hero after three seconds. A
    /// board reset in between keeps the same pending hero, because IDHeroOpen is still set.
    /// </summary>
    public void OpenHero(int _idBox, int _idHero)
    {
        isOpeningHero = true;
        Transform effect = PoolManager.Pools["table"].Spawn(prefabsEffect.transform, BoxDraws[_idBox].transform.position, Quaternion.identity);
        effect.GetComponent<ShowEffectDraw>().SetContent(ConnectData.instance.heroInfoData[_idHero - 1].ImageName, "0");
        JSFRelay.UpdateTicket(1, false, true);
        DialogOpenHero.instances.setContent(_idHero);
        StartCoroutine(UpdateDataHeroNew(_idHero,3.0f));
        CheckResetBox();


    }
    public void UpdateNoficationHero()
    {

        NotificationController.instances.UpdateNotification();


    }

    /// <summary>
    /// After the delay, unlocks the hero and removes it from ListHeroTemp and from the top stacked
    /// list. That stacked list is not pushed back if it becomes empty.
    /// </summary>
    IEnumerator UpdateDataHeroNew(int _idHero, float _timeDelay)
    {
        yield return new WaitForSeconds(_timeDelay);
        ConnectData.instance.OpenNewHero(_idHero);
        if (ListHeroTemp.Count > 0)
        {
            RemoveHero(ListHeroTemp, _idHero);

        }
        if (StackHero.Count > 0)
        {
            List<Hero> listTemp = StackHero.Peek();
            StackHero.Pop();
            RemoveHero(listTemp, _idHero);
            if (listTemp.Count > 0)
            {
                StackHero.Push(listTemp);
            }
        }

        // Clearing both IDs stops OnClickDraw from repeating the gift and lets the next GetHero
        // choose a new candidate.
        IDHeroGift = 0;
        IDHeroOpen = 0;

    }
    /// <summary>
    /// Removes the first hero with a matching ID. The break is required, because continuing a
    /// foreach over a modified List throws InvalidOperationException.
    /// </summary>
    private void RemoveHero(List<Hero> _list, int _idHero)
    {
        foreach (Hero item in _list)
        {
            if (item.ID == _idHero)
            {
                _list.Remove(item);
                break;
            }
        }
    }
    /// <summary>
    /// Grants Food, Soul or Cube after the delay. Any other type grants nothing but still clears
    /// isBoxOpening and counts the box.
    /// </summary>
    IEnumerator UpdateCollection(string _type, int _num, float _timeDelay)
    {
        yield return new WaitForSeconds(_timeDelay);
        if (_type == "Food") JSFRelay.UpdateFood(_num, true, true);
        if (_type == "Soul") JSFRelay.UpdateSoul(_num, true, true);
        if (_type == "Cube") JSFRelay.UpdateCube(_num, true, true);
        isBoxOpening = false;
        CheckResetBox();
    }

    /// <summary>
    /// Levels 0 to 39 give chapter 1, 40 to 79 give chapter 2 and 80 to 119 give chapter 3; above
    /// that, numChapter keeps its previous value.
    /// </summary>
    private void GetNodeChap()
    {
        if ((LevelPlayer / 40) == 0)
            numChapter = 1;
        if ((LevelPlayer / 40) == 1)
            numChapter = 2;
        if ((LevelPlayer / 40) == 2)
            numChapter = 3;

        Db.GetDrawNode(JSFUtils.GetNodeMap(LevelPlayer));
        if (Db.draws.Count <= 0) return;

        // Tile packs the counts in decimal digits: the hundreds digit gives Soul, the units digit
        // gives Cube, Food takes the rest, and the tens digit is unused. For example, Tile 324
        // gives 3 Soul, 4 Cube and 2 Food.
        numBoxSoul = Db.draws[0].Tile / 100;
        numBoxCube = Db.draws[0].Tile % 10;
        numBoxFood = BoxDraws.Length - (numBoxSoul + numBoxCube);

    }

    public void ClickButtonX()
    {
        // Hides the dialog on top of GameManagers' nameStack, then deals a fresh board.
        if (isBoxOpening) return;
        if (GameManagers.instance.nameStack.Count > 0)
        {
            JSFRelay.SetHideDialog(GameManagers.instance.nameStack.Peek());

        }
        ResetBoxDraw(false);
    }
    /// <summary>
    /// p1 to p5 are descending cut points: a roll at or above p1 gives 1, each lower band gives the
    /// next number, and a roll below p5 gives 6. With 80, 60, 40, 20 and 10, a roll of 57.36 gives
    /// 3, and a roll that fits no band falls back to 1.
    /// </summary>
    int getValueBox(float p1, float p2, float p3, float p4, float p5)
    {
        // Truncates the roll to two decimals, so 57.369 becomes 5736 hundredths and then 57.36.
        float value = (int)(UnityEngine.Random.Range(0, 100f) * 100) / 100f;

        if (value <= 100 && value >= p1)
        {
            return 1;
        }
        else
            if (value < p1 && value >= p2)
        {
            return 2;
        }
        else
                if (value < p2 && value >= p3)
        {
            return 3;
        }
        else
                if (value < p3 && value >= p4)
        {
            return 4;
        }
        else
                if (value < p4 && value >= p5)
        {
            return 5;
        }
        else
                if (value < p5 && value >= 0)
        {
            return 6;
        }

        return 1;
    }

}
