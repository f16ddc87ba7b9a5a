/*
 * Shows the level grid for one location: a location background and localized title, a 7 by 3 grid
 * of level buttons, a back button and two purchase buttons. The constructor fixes the layout
 * constants and _Init builds the fixed parts once. Each time this page becomes active,
 * ChangeMenuEvent copies the chosen location from LocationScreen and rebuilds the grid. SendMess
 * reacts to a finished purchase by hiding the bought button, rebuilding the grid after a quick
 * unlock, and re-laying out both purchase buttons.
 */
#pragma warning disable 109

using System;
using Boo.Lang.Runtime;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;

[Serializable]
public partial class LevelScreen : PageGUI
{
    public LevelScreen(GUIManager2 manager) : base(manager)
    {
        INIT_POSITION = new Vector2(0, -1536);
        ALIGNMENT = PagePosition(Side.CENTER, Side.TOP);
        COUNT_X_MAX = 7;
        COUNT_Y_MAX = 3;
        SPACE_BORDER_X = 100;
        // The vertical margin is the stage height divided by the GUI scale and by 3.5, so it grows
        // with screen height.
        SPACE_BORDER_Y = MovieClipOverlayCameraBehaviour.instance.stage.stageHeight / BaseGUIManager.scale / 3.5f;
        _Init();
    }

    private void _Init()
    {
        _mBase = CreateRootMC("LocationScreen.swf", "LevelScreen");
        _mBase.stopAll();

        position = INIT_POSITION;
        AddScreen(position + ALIGNMENT);

        _backgroundContainer = GET(_mBase, "backgroundContainer");
        SideTo(_backgroundContainer, Side.BOTTOM);

        _contentContainer = GET(_mBase, "contentContainer");

        var backMC = CreateRootMC("SettingScreen.swf", "BackButton");
        MoveRootMC(backMC, new Vector2(10, GetHeight() - backMC.height + 1) + ALIGNMENT);

        // Добавление кнопки
        MButton.SafeCreate(backMC, "backButton", this, false, _Event_BackButton);

        // Кнопка открытия уровней
        var unlockAllMC = CreateRootMC("LocationScreen.swf", "UnlockButton");
        MButton.SafeCreate(unlockAllMC, "unlockButton", this, false, _Event_UnlockButton);
        // Shown only when the app flag allows, like the remove-ads button below; both are then
        // handed to LocationScreen's shared helper with this page's alignment.
        unlockAllMC.visible = app.isQuickUnlockButtonVisible;

        // Кнопка убрать рекламу
        var removeAdsMC = CreateRootMC("LocationScreen.swf", "RemoveADSButton");
        MButton.SafeCreate(removeAdsMC, "removeADSButton", this, false, _Event_RemoveADSButton);
        removeAdsMC.visible = app.isRemoveAdsButtonVisible;

        LocationScreen.__Configure_UNLOCKALL_REMOVEADS(this, unlockAllMC, removeAdsMC, ALIGNMENT);
    }

    /// <summary>
    /// Zero-based location index; every app call and asset name gets it plus one.
    /// </summary>
    private int _locationIndex;
    void _ReCreateLevels(object obj = null)
    {
        int countLevel = (int)app.CountLevel(_locationIndex + 1);

        // Both containers are emptied first because this runs on every page entry and after a
        // quick-unlock purchase; without it, clips would pile up.
        while(_backgroundContainer.numChildren > 0)
            _backgroundContainer.removeChildAt(0);
        while(_contentContainer.numChildren > 0)
            _contentContainer.removeChildAt(0);

        // The background clip name is one-based, e.g. index 0 uses Background_1.
        _backgroundContainer.addChild(CreateMovieClip(PathToSWF("LocationScreen.swf"), "Background_"+(_locationIndex + 1)));
        var mc = CreateMovieClip(PathToSWF("LocationScreen.swf"), "Descript");
        mc.x = Mathf.Ceil(_stage.stageWidth /2  +  ALIGNMENT.x);
        mc.y = Mathf.Ceil(30 + ALIGNMENT.y);
        LocSet(GETT(mc, "innerText"), Labels.locationKey[_locationIndex], "f0s60e4");
        _backgroundContainer.addChild(mc);

        float sizeAreaWidth = _stage.stageWidth - SPACE_BORDER_X * 2;
        // Columns are spread evenly between the borders: with a stage width of 1024 the area is
        // 824 and the step about 137.3, so column 0 centers at 100 and column 6 at 924.
        float stepTicksWidth = sizeAreaWidth / (COUNT_X_MAX - 1);

        float sizeAreaHeight = _stage.stageHeight - SPACE_BORDER_Y * 2;
        float stepTicksHeight = sizeAreaHeight / (COUNT_Y_MAX - 1);

        for(int y = 0; y < COUNT_Y_MAX; y++)
        {
            for(int x = 0; x < COUNT_X_MAX; x++)
            {
                // One-based level number in row-major order: row 1, column 0 gives 8, and the last
                // cell gives 21.
                int levelIndex = x + y * COUNT_X_MAX + 1;

                var levelMC = CreateMovieClip(PathToSWF("LocationScreen.swf"), "LevelButtonExtend");
                // Subtracting half the clip size centers each button on its grid point.
                levelMC.x = Mathf.Ceil(SPACE_BORDER_X + x * stepTicksWidth - levelMC.width / 2  +  ALIGNMENT.x);
                levelMC.y = Mathf.Ceil(SPACE_BORDER_Y + y * stepTicksHeight - levelMC.height / 2  +  ALIGNMENT.y);

                // A locked or unloadable level only shows the lock frame and gets no button, so it
                // cannot be clicked.
                if(app.IsLockLevel((uint)(_locationIndex + 1), (uint)levelIndex) ||
                    !app.IsCanLoadLevel((uint)(_locationIndex + 1), (uint)levelIndex))
                {
                    levelMC.gotoAndStop("lock");
                }
                else
                {
                    // Marks the level loaded last time; a zero in either field means none, so
                    // nothing is marked.
                    if(app.beforeLoadLocationNum != 0 && app.beforeLoadLevelNum != 0  &&
                        app.beforeLoadLocationNum == (_locationIndex + 1) &&
                        app.beforeLoadLevelNum == (uint)levelIndex)
                        levelMC.gotoAndStop("marked");
                    else
                        levelMC.gotoAndStop("normal");
                    GET(levelMC, "content/star").gotoAndStop("star" + app.GetStarCount(_locationIndex + 1, (uint)levelIndex));

                    var btnMC = GET(levelMC, "content");
                    // The level number is stored on the clip so the one shared click handler can
                    // tell which button was pressed.
                    btnMC.userData = levelIndex;
                    (btnMC.getChildByName("num") as TextField).text = levelIndex.ToString();
                    MButton.SafeCreate(btnMC, "levelButton_" + levelIndex, this, false, _Event_LevelButton);
                }

                _contentContainer.addChild(levelMC);
            }
        }
    }

    void _Event_RemoveADSButton(MButton m, MouseEvent e)
    {
        if(app.isAdsRemoved == false)
        {
            new MessageBuyIAP("remove_ads");
        }
    }

    void _Event_LevelButton(MButton m, MouseEvent e)
    {
        // Reads back the number stored in userData and passes it, with the name of the one-based
        // location, to LoadLevel.
        app.LoadLevel(app.GetNameLocationByNumber((uint)(_locationIndex + 1)), RuntimeServices.UnboxUInt32(m.mc.userData));
    }

    void _Event_BackButton(MButton m, MouseEvent e)
    {
        gui.state = "LocationScreen";
    }

    void _Event_UnlockButton(MButton m, MouseEvent e)
    {
        if(app.IsAllUnlock() == false)
        {
            new MessageBuyIAP("quick_unlock");
        }
    }

    public override void SendMess(Message mess)
    {
        var m = mess as MessageBuySuccessIAP;
        if(m != null)
        {
            var id = m.item;

            if(id == "quick_unlock")
            {
                // A quick unlock changes lock states, so the grid is rebuilt.
                GapCall(_ReCreateLevels);
                GetElement("unlockButton").mc.visible = false;
            }
            else if(id == "remove_ads")
            {
                var btn = GetElement("removeADSButton") as MButton;
                if(btn != null)
                    btn.mc.visible = false;
            }
            // Runs after either purchase so the buttons still visible are laid out again.
            LocationScreen.__Configure_UNLOCKALL_REMOVEADS(this, GetElement("unlockButton").mc, GetElement("removeADSButton").mc, ALIGNMENT);
        }
    }

    public override void ChangeMenuEvent(string state)
    {
        if(isNowMyState)
        {
            // Must be copied before the rebuild, which reads it.
            _locationIndex = LocationScreen.locationIndex;
            _ReCreateLevels();
            LocationScreen.__Configure_UNLOCKALL_REMOVEADS(this, GetElement("unlockButton").mc, GetElement("removeADSButton").mc, ALIGNMENT);
        }
    }
}
