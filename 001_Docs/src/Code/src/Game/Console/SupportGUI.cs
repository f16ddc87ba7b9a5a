/*
 * Immediate-mode drawing helpers for the console, meant to be called during OnGUI. Widgets paint
 * ConsoleTexture textures with GUI.DrawTexture and draw text through one GUISkin loaded from
 * Resources. The skin's label and textArea styles are shared and changed on each call. Hit testing
 * is delegated to the Manipulator, which works in screen space. Callers drawing inside a GUI group
 * therefore pass the group's offset, or a separate reaction rect. List draws only the visible rows
 * of a scrolled list and renders each row through Log_Line.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SupportGUI
{
    private ConsoleTexture _tex;
    private Manipulator _input;

    private GUISkin _guiSkin;
    private float _scale;

    private Font[] _fonts;

    public SupportGUI(ConsoleTexture tex, Manipulator input, float scale)
    {
        _tex = tex;
        _input = input;
        _scale = scale;

        // Fonts are loaded from FontCon0 to FontCon2. Log lines use index 0, the console input
        // uses 1 and Button_Label uses 2, while Button picks one by sizeFont.
        _fonts = new Font[3];
        for (int i = 0; i < _fonts.Length; ++i)
        {
            _fonts[i] = (Font)Resources.Load("FontCon" + i);
        }

        // Because this single skin is shared and changed per widget, each helper sets the font,
        // colour and alignment before drawing, so styles do not leak from one widget to the next.
        _guiSkin = (GUISkin)Resources.Load("Temp");
        _guiSkin.label.wordWrap = true;
    }

    /// <summary>
    /// Draws a vertical scrollbar. The top and bottom squares of side rect.width are jump buttons,
    /// and the track lies between them. val runs from 0 to valMax, fullCoof is the visible fraction
    /// (capped at 1) that sets the thumb's length, and buttonState reports 1 for the top button and
    /// 2 for the bottom one. Example: a 20×300 rect gives a track 260 tall with 256 usable. With
    /// fullCoof 0.5 the thumb is 128 tall, and val = valMax/2 puts its top 130 px below the track's
    /// top.
    /// </summary>
    public float ScrollBar(Rect rect, float val, float valMax, float fullCoof, out int buttonState, bool sync, Rect rectGround)
    {
        buttonState = 0;
        float band = 2f;
        Rect rectBack = rect;
        rectBack.y += rect.width;
        rectBack.height -= rect.width * 2f;
        GUI.DrawTexture(rectBack, _tex.backgroundButton1);

        if (fullCoof > 1f) fullCoof = 1f;
        Vector2 ssBarSize = new Vector2(rectBack.width - band * 2f, (rectBack.height - band * 2f) * fullCoof);
        if (ssBarSize.y < 2f) ssBarSize.y = 2f;

        float posBar = rectBack.y + band + (rectBack.height - band * 2f) * (val / valMax);

        Rect rectBar = new Rect(rectBack.x + (rectBack.width- ssBarSize.x) / 2f, posBar, ssBarSize.x, ssBarSize.y);
        GUI.DrawTexture(rectBar, _tex.backgroundButton2);

        // The track is shifted by rectGround's position so it can be compared with screen-space
        // touches.
        Rect rectGroundClick = new Rect(rectBack.x + rectGround.x, rectBack.y + rectGround.y, rectBack.width, rectBack.height);
        if (_input.IsContainManipulator(rectGroundClick))
        {
            Vector2? pos = _input.GetManipulatorPosition();
            if (pos != null)
            {
                // The value is chosen so the thumb's centre follows the finger. Example: track top
                // at 20, height 260, thumb 128, touch at y 214 gives (214 − 84) / 260 = 0.5, or
                // valMax/2.
                val = ((pos.Value.y - (rectGroundClick.y + ssBarSize.y / 2f)) / rectGroundClick.height) * valMax;
                val = Mathf.Clamp(val, 0f, valMax);
            }
        }

        Rect rectButtonTop = new Rect(rect.x, rect.y, rect.width, rect.width - band);
        // Click mode means that only a press started and released on the button triggers a jump.
        if (this.Button(rectButtonTop, rectButtonTop, string.Empty, 1, true) == 2)
        {
            val = 0f;
            buttonState = 1;
        }
        Rect rectButtonBottom = new Rect(rect.x, rect.y + rect.height - rect.width + band, rect.width, rect.width);
        if (this.Button(rectButtonBottom, rectButtonBottom, string.Empty, 1, true) == 2)
        {
            val = valMax;
            buttonState = 2;
        }
        if (sync)
        {
            // The mess texture is drawn inset by 10 px on each side of the bottom button.
            Rect rectClockPict = rectButtonBottom;
            rectClockPict.x += 10f;
            rectClockPict.y += 10f;
            rectClockPict.width -= 20f;
            rectClockPict.height -= 20f;
            GUI.DrawTexture(rectClockPict, _tex.mess);
        }

        return val;
    }
    /// <summary>
    /// Returns 1 while a touch is over reactZone, 2 on release (or on a full click in clickMode),
    /// and 0 otherwise. A result of 2 overrides 1 and redraws the button in its normal look. rect
    /// is where the button is drawn and reactZone is where it is tested, so they can differ inside
    /// groups.
    /// </summary>
    public int Button(Rect rect, Rect reactZone, string title, int sizeFont, bool clickMode = false)
    {
        int result = 0;

        _guiSkin.label.alignment = TextAnchor.MiddleCenter;
        _guiSkin.label.font = _fonts[sizeFont];

        if (_input.IsContainManipulator(reactZone))
		{
			GUI.DrawTexture(rect, _tex.backgroundButton2);
			_guiSkin.label.normal.textColor = new Color(0f, 0f, 0f, 1f);
			GUI.Label(rect, title, _guiSkin.label);
			result = 1;
		}
        // Without clickMode, a release inside the zone counts even if the press started elsewhere.
        if ((!clickMode && _input.IsUpManipulator(reactZone)) || (clickMode && _input.IsClickManipulator(reactZone)))
		{
			GUI.DrawTexture(rect, _tex.backgroundButton1);
			_guiSkin.label.normal.textColor = new Color(1f, 1f, 1f, 1f);
			GUI.Label(rect, title, _guiSkin.label);
			result = 2;
		}
		else if (result == 0)
		{
			GUI.DrawTexture(rect, _tex.backgroundButton1);
			_guiSkin.label.normal.textColor = new Color(1f, 1f, 1f, 1f);
			GUI.Label(rect, title, _guiSkin.label);
		}
        return result;
    }
    public void Button_Label(Rect rect, string title)
    {
        _guiSkin.label.font = _fonts[2];
        _guiSkin.label.normal.textColor = new Color(0f, 0f, 0f, 1f);
        _guiSkin.label.alignment = TextAnchor.MiddleCenter;
        float band = 1.2f;
        // The backgroundButton1 frame is drawn 1.2 px larger on every side, behind the label's own
        // background.
        Rect rectBack = rect;
        rectBack.x -= band;
        rectBack.y -= band;
        rectBack.width += band * 2f;
        rectBack.height += band * 2f;
        GUI.DrawTexture(rectBack, _tex.backgroundButton1);
        GUI.DrawTexture(rect, _tex.backgroundButton3);
        GUI.Label(rect, title, _guiSkin.label);
    }
    /// <summary>
    /// Draws the console input line and returns its text without the prefix. Example: prefix "&gt;
    /// " and title "ls" show "&gt; ls", and typing "x" returns "lsx". The first prefix.Length
    /// characters are always removed whatever they now are. If editing shortens the text below the
    /// prefix length, the result is empty.
    /// </summary>
    public string Console_Label(Rect rect, string title, string prefix, bool error, bool setFocus)
    {
        _guiSkin.textArea.font = _fonts[1];
        _guiSkin.textArea.normal.textColor = new Color(0f, 0f, 0f, 1f);
        _guiSkin.textArea.alignment = TextAnchor.MiddleLeft;
        _guiSkin.textArea.normal.background = null;
        _guiSkin.textArea.hover.background = null;
        _guiSkin.textArea.active.background = null;
        GUI.skin.settings.selectionColor = new Color(0.2f, 0.7f, 0.2f, 1f);
        GUI.skin.settings.cursorColor = new Color(0.2f, 0.7f, 0.2f, 1f);

        GUI.DrawTexture(rect, _tex.backgroundButton3);
        Rect rectMesStatus = new Rect(rect);
        // A 10 px strip at the right edge shows the fail texture when error is set and the ok
        // texture otherwise.
        rectMesStatus.x += rectMesStatus.width - 10f;
        rectMesStatus.width = 10f;

        if (error)
        {
            GUI.DrawTexture(rectMesStatus, _tex.fail);
        }
        else
        {
            GUI.DrawTexture(rectMesStatus, _tex.ok);
        }
        Rect rectMessageTextArea = rect;
        rectMessageTextArea.x += 10f;
        rectMessageTextArea.width -= 20f;
        // The name lets the setFocus branch move keyboard focus to this exact text area.
        GUI.SetNextControlName("TextAreaConsole");
        string returnedValue = GUI.TextArea(rectMessageTextArea, prefix + title, _guiSkin.textArea);
        if (returnedValue.Length >= prefix.Length) returnedValue = returnedValue.Remove(0, prefix.Length);
        else returnedValue = string.Empty;

        if (setFocus) GUI.FocusControl("TextAreaConsole");
        return returnedValue;
    }
    public void Log_Back(Rect rect)
    {
        GUI.DrawTexture(rect, _tex.backgroundButton1);
    }
    public void DrawTexture(Rect rect, Texture2D tex)
    {
        GUI.DrawTexture(rect, tex);
    }
    /// <summary>
    /// Draws one log row and returns whether it was clicked. typeFon selects the background and
    /// typePoint the marker's placement, while messType selects the marker's texture. MessType.None
    /// draws no marker. When editable, the text area writes its edits back through title. The click
    /// zone is the left 1/clickCoof of the row, shifted by rectGround. For example, width 300 with
    /// clickCoof 3 tests the leftmost 100 px.
    /// </summary>
    public bool Log_Line(Rect rect, ref string title, LogDetail.MessType messType, float alpha, Rect rectGround, float clickCoof = 3f, int typeFon = 0, int typePoint = 0, bool editable = false)
    {
        _guiSkin.label.font = _fonts[0];
        _guiSkin.label.normal.textColor = new Color(0f, 0f, 0f, alpha);
        _guiSkin.label.alignment = TextAnchor.MiddleLeft;
        _guiSkin.textArea.font = _fonts[0];
        _guiSkin.textArea.normal.textColor = new Color(0f, 0f, 0f, 1f);
        _guiSkin.textArea.alignment = TextAnchor.MiddleLeft;
        _guiSkin.textArea.normal.background = null;
        _guiSkin.textArea.hover.background = null;
        _guiSkin.textArea.active.background = null;
        GUI.skin.settings.selectionColor = new Color(0.2f, 0.7f, 0.2f, 1f);
        GUI.skin.settings.cursorColor = new Color(0.2f, 0.7f, 0.2f, 1f);

        // GUI.color tints everything drawn after it, which is how alpha fades the row. It is reset
        // to opaque before returning so later widgets are not faded.
        GUI.color = new Color(1f, 1f, 1f, alpha);
        switch (typeFon)
        {
            case 0:
                GUI.DrawTexture(rect, _tex.backgroundButton2);
                break;
            case 1:
                GUI.DrawTexture(rect, _tex.mess);
                break;
            case 2:
                GUI.DrawTexture(rect, _tex.backgroundButton3);
                break;
        }
        // The marker is 12 px wide and half the row's height. The text is inset 27 px on both
        // sides to leave room for it.
        Vector2 pointSize = new Vector2(12f, rect.height / 2f);
        Rect rectText = rect;
        rectText.x += 15f + pointSize.x;
        rectText.width -= (15f + pointSize.x) * 2f;
        Rect rectMes = new Rect();
        switch (typePoint)
        {
            case 0:
                rectMes = new Rect(rectText.x - pointSize.x - 5f, rectText.y + (rectText.height - pointSize.y) / 2f, pointSize.x, pointSize.y);
                break;
            case 1:
                rectMes = new Rect(rect.x, rect.y, pointSize.x, rectText.height);
                break;
        }
        switch (messType)
        {
            case LogDetail.MessType.Message:
                GUI.DrawTexture(rectMes, _tex.mess);
                break;
            case LogDetail.MessType.Warning:
                GUI.DrawTexture(rectMes, _tex.warr);
                break;
            case LogDetail.MessType.Error:
                GUI.DrawTexture(rectMes, _tex.fail);
                break;
            case LogDetail.MessType.ConsoleMessage:
                GUI.DrawTexture(rectMes, _tex.consoleMess);
                break;
            case LogDetail.MessType.FixedMessage:
                GUI.DrawTexture(rectMes, _tex.ok);
                break;
        }
        if (editable)
        {
            // Null is replaced with an empty string before the text area sees it, and List relies
            // on this when it detects edits.
            if (title == null) title = string.Empty;
            title = GUI.TextArea(rectText, title, _guiSkin.textArea);
        }
        else
        {
            GUI.Box(rectText, title, _guiSkin.label);
        }
        GUI.color = new Color(1f, 1f, 1f, 1f);

        Rect rectClick = rect;
        rectClick.x += rectGround.x;
        rectClick.y += rectGround.y;
        rectClick.width = rect.width / clickCoof;
        return _input.IsClickManipulator(rectClick);
    }


    /// <summary>
    /// Draws a scrolled list, visiting only the rows that can be seen. deltaY is the scroll offset
    /// in pixels and is written back clamped to [0, content height − rect.height]. Example:
    /// buttonHeight 25 at scale 1 plus a gap of 2 gives 27 per row. deltaY 54 then starts at row 2,
    /// and a 100 px rect visits rows 2 to 5. Returns the index of a clicked or edited row, or -1,
    /// and isDrag reports whether a touch is over the list.
    /// </summary>
    public int List(Rect rect, List<FormatingGUIList> list, out bool isDrag, ref float deltaY, ref string text, float buttonHeight = 25f, bool editable = false)
    {
        Vector2 indent = new Vector2(2f, 2f);
        float sizeLine = buttonHeight * _scale;
        float gap = 2f;
        int result = -1;

        GUI.DrawTexture(rect, _tex.backgroundButton1);

        isDrag = _input.IsContainManipulator(rect);

        GUI.BeginGroup(rect);

        float posY = 0f;
        float posStart = deltaY / (sizeLine + gap);
        int iStart = (int)Mathf.Floor(posStart);
        // The first visible row is faded by how far it has scrolled out. For example, posStart
        // 2.25 gives alpha 0.75.
        float offset = 1f - (posStart - iStart);
        if (iStart < 0) iStart = 0;

        int iStop = iStart + (int)Mathf.Ceil(rect.height / (sizeLine + gap));
        if (iStop >= list.Count) iStop = list.Count;

        posY = (sizeLine + gap) * iStart;

        // The content height includes one extra row, leaving empty space below the last item.
        float maxDis = (sizeLine + gap) * list.Count + sizeLine;
        if (deltaY > maxDis - rect.height) deltaY = maxDis - rect.height;
        if (deltaY < 0f) deltaY = 0f;

        for (int i = iStart; i < iStop; ++i)
        {
            // Rows are placed in the group's local coordinates, shifted up by deltaY and indented
            // by the row's own offset.
            Rect rectLine = new Rect(indent.x + list[i].offset, posY - deltaY, rect.width - indent.x * 2f - list[i].offset, sizeLine);

            float offsetAlpha = 1f;
            if (i == iStart) offsetAlpha = offset;
            posY += sizeLine + gap;
            LogDetail.MessType messOption = LogDetail.MessType.None;
            int texOption = 0;
            // An opt value not listed in FormatingGUIList.Color keeps the plain look with no
            // marker.
            switch (list[i].opt)
            {
                case FormatingGUIList.Color.DEFAULT:
                    messOption = LogDetail.MessType.None;
                    break;
                case FormatingGUIList.Color.GRAY:
                    messOption = LogDetail.MessType.Message;
                    break;
                case FormatingGUIList.Color.DARKGRAY:
                    messOption = LogDetail.MessType.ConsoleMessage;
                    texOption = 1;
                    break;
                default:
                    break;
            }
            string log = list[i].text;

            if (editable)
            {
                if (this.Log_Line(rectLine, ref log, messOption, offsetAlpha, rect, clickCoof: 1f, typeFon: 2, typePoint: texOption, editable: editable))
                {
                    result = i;
                    text = log;
                }
                // A null text is compared as empty, matching Log_Line's replacement, so an
                // untouched null row is not reported as changed.
                if (log != (list[i].text ?? string.Empty))
                {
                    result = i;
                    text = log;
                }
            }
            else
            {
                if (this.Log_Line(rectLine, ref log, messOption, offsetAlpha, rect, clickCoof: 1f, typeFon: list[i].selected ? 1 : 0, typePoint: texOption, editable: editable))
                {
                    result = i; 
                }
            }
        }

        GUI.EndGroup();
        return result;
    }
	/// <summary>
	/// Describes one row for List. offset indents the row, and in non-editable mode selected
	/// switches its background to the mess texture.
	/// </summary>
	public struct FormatingGUIList
	{
		public Console.GameObjectTree	gameObjectTree;
		public	string		text;
		public	int			opt;
		public float offset;
        public bool selected;
        public object data;
        public object data2;

        // values of opt: List draws DEFAULT plain, GRAY with a message point, DARKGRAY as a console line
        public static class Color
        {
            public const int DEFAULT = 0;
            public const int GRAY = 1;
            public const int DARKGRAY = 2;
        }
	}
}
