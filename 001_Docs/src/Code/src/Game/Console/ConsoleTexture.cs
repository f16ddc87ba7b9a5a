/*
 * Builds the console's solid-colour textures once, at construction. A ten-entry palette is filled
 * first, and then each texture is generated from a mask string whose characters index that
 * palette. The mask format supports several pixels per row, with '+' starting a new row. Every
 * mask used here is a single digit, though, so each texture is one pixel of one palette colour.
 * The texture is set to repeat, so GUI.DrawTexture stretches that colour over whatever rect it is
 * given.
 */
using UnityEngine;

internal class ConsoleTexture
{
	public Texture2D backgroundButton1;
	public Texture2D backgroundButton2;
	public Texture2D backgroundButton3;
	public Texture2D	ok;
	public Texture2D	fail;
    public Texture2D warr;
    public Texture2D mess;
    public Texture2D consoleMess;
    public Texture2D black;

	public Color[]		palette;

	public Vector2		sizeTexButon;

    public ConsoleTexture()
	{
		// _CreateTextureFromStringMask reads this size, so it must be set before _InitTex runs,
		// and the palette must be filled before any mask is turned into pixels.
		sizeTexButon = new Vector2(1f, 1f);
		this._InitPalette();
		this._InitTex();
	}

	private void _InitPalette()
	{
		// Entry 0 is fully transparent, entries 1 and 2 are 70% opaque, and all the others are
		// opaque.
		palette = new Color[10];
		palette[9] = new Color(0f, 0f, 0f, 1f);
        palette[8] = new Color(0.2f, 0.5f, 0.7f, 1f);
        palette[7] = new Color(0.7f, 0.2f, 0.7f, 1f);
        palette[6] = new Color(0.7f, 0.7f, 0.2f, 1f);
        palette[5] = new Color(0.7f, 0.2f, 0.2f, 1f);
        palette[4] = new Color(0.2f, 0.7f, 0.2f, 1f);
        palette[3] = new Color(1f, 1f, 1f, 1f);
        palette[2] = new Color(0.3f, 0.3f, 0.3f, 0.7f);
        palette[1] = new Color(1f, 1f, 1f, 0.7f);
        palette[0] = new Color(1f, 1f, 1f, 0f);
	}

	private void _InitTex()
	{
		string mask;

		mask = "2";
		this.backgroundButton1 = this._CreateTextureFromStringMask(mask);

		mask = "1";
		this.backgroundButton2 = this._CreateTextureFromStringMask(mask);

        mask = "3";
        this.backgroundButton3 = this._CreateTextureFromStringMask(mask);

		mask = "4";
		this.ok = this._CreateTextureFromStringMask(mask);

		mask = "5";
		this.fail = this._CreateTextureFromStringMask(mask);

        mask = "6";
        this.warr = this._CreateTextureFromStringMask(mask);

        mask = "7";
        this.consoleMess = this._CreateTextureFromStringMask(mask);

        mask = "8";
        this.mess = this._CreateTextureFromStringMask(mask);

        mask = "9";
        this.black = this._CreateTextureFromStringMask(mask);
	}

	/// <summary>
	/// Walks the mask one character at a time. A digit picks palette[digit - '0'], so '5' selects
	/// palette[5], and the pixel is written at (x, y) before x advances. A '+' resets x to 0 and
	/// moves to the next row. Any character other than '0'–'9' or '+' gives an index outside the
	/// ten-entry palette and throws IndexOutOfRangeException.
	/// </summary>
	private Texture2D _CreateTextureFromStringMask(string mask)
	{
		Texture2D texture = new Texture2D((int)sizeTexButon.x, (int)sizeTexButon.y);
		int	x = 0;
		int	y = 0;
		int idMask;
		int idPalette;
		Color pixel;

		for (idMask = 0; idMask < mask.Length; ++idMask)
		{
			if (mask[idMask] == '+')
			{
				x = 0;
				++y;
				continue;
			}
			idPalette = mask[idMask] - '0';
			pixel = this.palette[idPalette];
			texture.SetPixel(x, y, pixel);
			++x;
		}
		// SetPixel only changes the CPU copy, so Apply is needed before the texture shows its
		// colour when drawn.
		texture.Apply();
		texture.wrapMode = TextureWrapMode.Repeat;
		return texture;
	}
}
