/*
 * Builds and hands out the Unity materials used for gems, shape backs, selections, targets,
 * changers and button icons. The constructor loads everything through InitAllMaterials.
 * InitInstance must be called separately to publish the object as Instance. Most tinted materials
 * are copies made with new Material from one loaded resource, so changing their colour leaves the
 * shared resource untouched. RandomizeColors picks one of three two-colour themes and retints the
 * charm materials and columns 1 and 2 of the shape back and selection grids. The lookup methods
 * then return entries from these arrays by shape and id, or by piece name.
 */
using UnityEngine;

public class GemMaterial
{
	// BUTTON ICONS
	public static string ICONS_YELLOW = "SimpleIcons";
	public static string ICONS_DARKER = "SimpleIconsDarker";

    // GEM STRINGS
    public static string GEM_RED = "Gems/GemRed";
	public static string GEM_CHARM = "Gems/GemCharm";
	public static string GEM_POINTS = "Gems/GemPointsBar";
	public static string GEM_BURN = "Gems/GemBurn";
	public static string GEM_PRIZE = "GemPrize";

	public static string PIECES_STR = "GemBack/GemPieces";
	public static string GEMBACK_STR = "GemBack/GemBack";
	public static string GEMSELECTION_STR = "GemBack/GemSelection";

	public static string TARGET_BLACK = "GemTarget/GemBlack";
	public static string TARGET_BRONZE = "GemTarget/GemBronze";
	public static string TARGET_SILVER = "GemTarget/GemSilver";
	public static string TARGET_GOLD = "GemTarget/GemGold";
	public static string TARGET_CHANGE = "GemTarget/GemChange";

	// GEM COLOR PALLETE
	public static Color WHITE = new Color(1.0f, 1.0f, 1.0f);
    public static Color RED = new Color(1.0f, 0.0f, 0.0f);
    public static Color YELLOW = new Color(0.8392157f, 0.8392157f, 0.0f);
    public static Color YELLOW_SAT = new Color(1.0f, 1.0f, 0.0f);
    public static Color GREEN = new Color(0.078431375f, 0.8392157f, 0.078431375f);
	public static Color GREEN_LIGHT = new Color(0.50980395f, 0.78431374f, 0.0f);

	public static Color BLUE = new Color(0.0f, 0.627451f, 1.0f);
	public static Color BLUE_METAL = new Color(0.3137255f, 0.3137255f, 0.8627451f);
	public static Color BLUE_DARK = new Color(0.0f, 0.39215687f, 0.8627451f);
	 
	public static Color VIOLET = new Color(0.627451f, 0.19607843f, 0.7294118f);
	public static Color RED_LIGHT = new Color(0.8627451f, 0.23529412f, 0.23529412f);
    public static Color ORANGE = new Color(1.0f, 0.5294118f, 0.0f);
	
	/// <summary>
	/// In this class the jewel colours are used only by RandomizeColors, which pairs them into
	/// themes.
	/// </summary>
	public static Color JEWEL_BLUE = new Color(0.0f, 0.78f, 1.0f);
	public static Color JEWEL_GREEN = new Color(0.08f, 0.84f, 0.08f);
	public static Color JEWEL_ORANGE = new Color(1.0f, 0.58f, 0.0f);
	public static Color JEWEL_RED = new Color(0.8f, 0.2f, 0.2f);
	public static Color JEWEL_VIOLET = new Color(0.8f, 0.3f, 1f);

	// TOOLS COLORS
	public static Color TOOL_SELECTION = new Color(0.7f, 0.2f, 0.2f);

	// MATERIALS
	public const int MAX_COLORS = 2;
    /// <summary>
    /// Indices into GemMaterials, which InitGemMaterials sizes to 10, so they cover 0 to 9. Index 0
    /// (MAT_RED) is the only slot not retinted and keeps the loaded resource's own colour.
    /// </summary>
    private static int MAT_RED = 0;
    private static int MAT_YELLOW = 1;
    private static int MAT_GREEN = 2;
	private static int MAT_GREEN_LIGHT = 3;
	private static int MAT_BLUE = 4;
	private static int MAT_BLUE_DARK = 5;
	private static int MAT_BLUE_METAL = 6;
	private static int MAT_VIOLET = 7;
	private static int MAT_RED_LIGHT = 8;
	private static int MAT_ORANGE = 9;

	public GemMaterial()
    {
        InitAllMaterials();
    }

    // INSTANCE
    public static GemMaterial Instance { get; set; }

    // ALL MATERIALS
    public Material[] ButtonMaterials { get; set; }
	/// <summary>
	/// Four target materials in the order black, bronze, silver, gold, at indices 0 to 3.
	/// </summary>
	public Material[] GemTarget { get; set; }

	public Material[] GemMaterials { get; set; }
	public Material[] GemChangers { get; set; }
	public Material[] GemColorMaterials { get; set; }

	/// <summary>
	/// Indexed [shape, id]. Column 0 holds the loaded material for each shape; columns 1 and 2 hold
	/// copies tinted by RandomizeColors.
	/// </summary>
	public Material[,] GemBack { get; set; }
	public Material[,] GemSelection { get; set; }
	public Material[] ToolSelection { get; set; }

	/// <summary>
	/// The constructor does not set Instance, so code reading GemMaterial.Instance relies on this
	/// call. A later call replaces the previous instance.
	/// </summary>
	public void InitInstance()
	{
		Instance = this;
	}

	/// <summary>
	/// Order matters: InitShapeMaterials ends by calling RandomizeColors, which writes
	/// GemColorMaterials, so InitGemMaterials must run first or that call meets a null array.
	/// </summary>
	public void InitAllMaterials()
    {
		InitButtonMaterials();
		InitGemMaterials();
		InitShapeMaterials();
    }

	void InitButtonMaterials()
	{
		ButtonMaterials = new Material[2];
		ButtonMaterials[0] = ToolkitUtils.GetResourceMaterial(ICONS_YELLOW);
		ButtonMaterials[1] = ToolkitUtils.GetResourceMaterial(ICONS_DARKER);
	}

    // INIT GEM MATERIALS
    void InitGemMaterials()
    {
        GemMaterials = new Material[10];
		GemMaterials[0] = ToolkitUtils.GetResourceMaterial(GEM_RED);
		// Slots 1 to 9 are independent copies of the red resource, so tinting them below leaves
		// slot 0 and the loaded resource red.
		for (int i=1; i<GemMaterials.Length; i++) { GemMaterials [i] = new Material (GemMaterials [0]); }
		GemMaterials [MAT_YELLOW].color = YELLOW;
		GemMaterials [MAT_GREEN].color = GREEN;
		GemMaterials [MAT_GREEN_LIGHT].color = GREEN_LIGHT;
		GemMaterials [MAT_BLUE].color = BLUE;
		GemMaterials [MAT_BLUE_DARK].color = BLUE_DARK;
		GemMaterials [MAT_BLUE_METAL].color = BLUE_METAL;
		GemMaterials [MAT_VIOLET].color = VIOLET;
		GemMaterials [MAT_RED_LIGHT].color = RED_LIGHT;
		GemMaterials [MAT_ORANGE].color = ORANGE;

		GemTarget = new Material[4];
		GemTarget [0] = ToolkitUtils.GetResourceMaterial (TARGET_BLACK);
		GemTarget [1] = ToolkitUtils.GetResourceMaterial (TARGET_BRONZE);
		GemTarget [2] = ToolkitUtils.GetResourceMaterial (TARGET_SILVER);
		GemTarget [3] = ToolkitUtils.GetResourceMaterial (TARGET_GOLD);


		GemChangers = new Material[3];
		// The int is appended to the path, so i from 0 to 2 loads "GemTarget/GemChange1" through
		// "GemTarget/GemChange3".
		for (int i=0; i<GemChangers.Length; i++) { GemChangers[i] = ToolkitUtils.GetResourceMaterial(TARGET_CHANGE + (i+1)); }


		GemColorMaterials = new Material[3];
		for (int i=0; i<GemColorMaterials.Length; i++)
		{
			// Each slot loads and copies the charm material separately, giving three independent
			// materials. Slot 0 is fixed yellow below, and slots 1 and 2 are tinted by
			// RandomizeColors.
			GemColorMaterials [i] = new Material (ToolkitUtils.GetResourceMaterial (GEM_CHARM));
		}
		GemColorMaterials [0].color = YELLOW;
    }

	void InitShapeMaterials()
	{
		// The second dimension of 3 matches GemColorMaterials: id 0 is the untinted base, and ids
		// 1 and 2 take the two theme colours.
		GemBack = new Material[PuzzleInlay.MAX_SHAPE_TYPES, 3];
		GemSelection = new Material[PuzzleInlay.MAX_SHAPE_TYPES, 3];
		ToolSelection = new Material[PuzzleInlay.MAX_SHAPE_TYPES];

		for (int i=0; i<PuzzleInlay.MAX_SHAPE_TYPES; i++)
		{ 
			// The path is the prefix plus the name of the Shape value for index i, so every shape
			// type needs its own material resource.
			GemBack [i, 0] = ToolkitUtils.GetResourceMaterial (GEMBACK_STR + ((Shape)i).ToString()); 
		}

		// Columns 1 and 2 are copies of each shape's column 0, so RandomizeColors can tint them
		// without changing the base material.
		for (int j = 1; j < GemBack.GetLength (1); j++)
		{
			for (int i = 0; i < GemBack.GetLength (0); i++)
			{
				GemBack [i, j] = new Material (GemBack [i, 0]);
			}
		}

		for (int i = 0; i < GemSelection.GetLength (0); i++)
		{ 
			GemSelection [i, 0] = ToolkitUtils.GetResourceMaterial (GEMSELECTION_STR + ((Shape)i).ToString()); 
		}
		for (int j = 1; j < GemSelection.GetLength (1); j++)
		{
			for (int i = 0; i < GemSelection.GetLength (0); i++)
			{
				GemSelection [i, j] = new Material (GemSelection [i, 0]);
			}
		}


		for (int i = 0; i < ToolSelection.Length; i++)
		{ 
			// Loads the same back resource as GemBack but copies it before tinting, so GemBack[i,
			// 0] keeps its colour.
			ToolSelection [i] = new Material(
				ToolkitUtils.GetResourceMaterial(GEMBACK_STR + ((Shape)i).ToString())); 
			ToolSelection [i].color = TOOL_SELECTION;
		}

		RandomizeColors ();
	}

	/// <summary>
	/// Can be called again to reroll the theme. It only changes the colour of existing materials,
	/// so anything already holding these material references picks up the new colours.
	/// </summary>
	public void RandomizeColors()
	{
		Color[] colors = new Color[MAX_COLORS];
		// The int overload of Random.Range excludes the upper bound, so theme is 0, 1 or 2 and
		// one of the branches below always fills both colours.
		int theme = Random.Range (0,3);
		if(theme == 0) { colors[0] = JEWEL_GREEN; colors[1] = JEWEL_ORANGE; }
		if(theme == 1) { colors[0] = JEWEL_ORANGE; colors[1] = JEWEL_RED; }
		if(theme == 2) { colors[0] = JEWEL_BLUE; colors[1] = JEWEL_VIOLET; }
		// Starts at 1 so GemColorMaterials[0] stays yellow. Slot i takes colors[i - 1], so slots 1
		// and 2 get the theme pair.
		for (int i=1; i<GemColorMaterials.Length; i++)
		{
			GemColorMaterials [i].color = colors [i-1];
		}

		// Theme 0 gives 0.4, theme 1 gives 0.45 and theme 2 gives 0.5. For theme 2, GemBack[i, 1]
		// = Lerp(JEWEL_BLUE (0, 0.78, 1), white, 0.5) = (0.5, 0.89, 1).
		float lightMix = 0.4f + theme * 0.05f;
		for (int i=0; i<GemBack.GetLength(0); i++)
		{
			for (int j=1; j<GemBack.GetLength(1); j++)
			{
				GemBack [i, j].color = Color.Lerp (colors [j - 1], WHITE, lightMix);
			}
		}

		// Selections move 30% towards black. For theme 2, GemSelection[i, 1] = (0, 0.546, 0.7), a
		// darker blue than the matching back tile.
		float darkMix = 0.3f;
		for (int i = 0; i < GemSelection.GetLength(0); i++)
		{
			for (int j = 1; j < GemSelection.GetLength(1); j++)
			{
				GemSelection[i, j].color = Color.Lerp (colors [j - 1], new Color (0f, 0f, 0f), darkMix);
			}
		}
	}

	// GET SHAPE MATERIAL
	public Material GetShapeBackMaterial(ShapePattern shapePattern, int id)
	{
		// id picks the column: 0 for the untinted base, 1 or 2 for the theme colours. Any other
		// value throws IndexOutOfRangeException.
		return GemBack [(int)shapePattern.Shape, id];
	}

	public Material GetShapeSelectionMaterial(ShapePattern shapePattern, int id)
	{
		return GemSelection [(int)shapePattern.Shape, id];
	}

	public Material GetToolSelectionMaterial(ShapePattern shapePattern, InlayTool inlayTool)
	{
		// One material per shape, shared by every caller asking for that shape.
		return ToolSelection [(int)shapePattern.Shape];
	}

	// GET GEM FLAKE COLOR MATERIAL
	public Material GetGemColorMaterial(int color)
	{
		// Index 0 is set to yellow at start, while 1 and 2 follow the current theme.
		return GemColorMaterials [color];
	}


	// GET PUZZLE PIECES MATERIAL
	public Material GetGemPieceMaterial(PiecePattern piece, Mode mode)
	{
		// Enigma mode overrides the shape tables for piece one only, drawing it violet instead of
		// the red every shape table gives it.
		if (mode == Mode.ENIGMA && piece.rawName.Equals (PieceId.one)) { return GemMaterials [MAT_VIOLET]; }

		if (piece.ShapeType == Shape.TRI) { return GetMaterialForTri (piece); }
		if (piece.ShapeType == Shape.SQR) { return GetMaterialForSqr (piece); }
		if (piece.ShapeType == Shape.HEX) { return GetMaterialForHex (piece); }

        // Pieces of any other shape type fall back to red.
        return GemMaterials[MAT_RED];
    }

	/// <summary>
	/// Checks run top to bottom and the first matching name wins. A name with no entry falls back
	/// to red, the same material piece one gets.
	/// </summary>
	public Material GetMaterialForTri(PiecePattern piece)
	{
		if (piece.rawName.Equals(PieceId.one)) { return GemMaterials [MAT_RED]; }

		if (piece.rawName.Equals(PieceId.two)) { return GemMaterials [MAT_YELLOW]; }

		if (piece.rawName.Equals(PieceId.three)) { return GemMaterials [MAT_GREEN]; }
		if (piece.rawName.Equals(PieceId.four)) { return GemMaterials [MAT_GREEN_LIGHT]; }
		if (piece.rawName.Equals(PieceId.fourpi)) { return GemMaterials [MAT_BLUE]; }

		if (piece.rawName.Equals(PieceId.fourr)) { return GemMaterials [MAT_RED_LIGHT]; }
		if (piece.rawName.Equals(PieceId.fourl)) { return GemMaterials [MAT_BLUE]; }

		if (piece.rawName.Equals(PieceId.five)) { return GemMaterials [MAT_BLUE_METAL]; }
		if (piece.rawName.Equals (PieceId.fiver)) { return GemMaterials [MAT_BLUE]; }
		if (piece.rawName.Equals (PieceId.fivel)) { return GemMaterials [MAT_RED_LIGHT]; }
		if (piece.rawName.Equals (PieceId.fivec)) { return GemMaterials [MAT_VIOLET]; }

		if (piece.rawName.Equals(PieceId.six)) { return GemMaterials [MAT_VIOLET]; }
		if (piece.rawName.Equals(PieceId.sixa)) { return GemMaterials [MAT_BLUE_DARK]; }
		if (piece.rawName.Equals(PieceId.sixb)) { return GemMaterials [MAT_BLUE_DARK]; }

		if (piece.rawName.Equals(PieceId.seven)) { return GemMaterials [MAT_RED]; }
		if (piece.rawName.Equals(PieceId.sevena)) { return GemMaterials [MAT_ORANGE]; }

		if (piece.rawName.Equals(PieceId.eight)) { return GemMaterials [MAT_VIOLET]; }

		return GemMaterials [MAT_RED];
	}

	/// <summary>
	/// Same first-match rule as the triangle table, but with its own name set and colour choices;
	/// unlisted names give red.
	/// </summary>
	public Material GetMaterialForSqr(PiecePattern piece)
	{
		if (piece.rawName.Equals(PieceId.one)) { return GemMaterials [MAT_RED]; }

		if (piece.rawName.Equals(PieceId.two)) { return GemMaterials [MAT_YELLOW]; }
		
		if (piece.rawName.Equals(PieceId.three)) { return GemMaterials [MAT_GREEN]; }
		if (piece.rawName.Equals(PieceId.threel)) { return GemMaterials [MAT_GREEN_LIGHT]; }

		if (piece.rawName.Equals(PieceId.four)) { return GemMaterials [MAT_BLUE_DARK]; }
		if (piece.rawName.Equals(PieceId.fourp)) { return GemMaterials [MAT_ORANGE]; }
		if (piece.rawName.Equals(PieceId.fourt)) { return GemMaterials [MAT_BLUE]; }
		if (piece.rawName.Equals(PieceId.fourl)) { return GemMaterials [MAT_RED_LIGHT]; }
		if (piece.rawName.Equals(PieceId.fourr)) { return GemMaterials [MAT_BLUE]; }
		if (piece.rawName.Equals(PieceId.fours)) { return GemMaterials [MAT_RED_LIGHT]; }
		if (piece.rawName.Equals(PieceId.fourz)) { return GemMaterials [MAT_BLUE]; }

		if (piece.rawName.Equals(PieceId.fivex)) { return GemMaterials [MAT_RED]; }
		if (piece.rawName.Equals (PieceId.fiver)) { return GemMaterials [MAT_BLUE]; }
		if (piece.rawName.Equals (PieceId.fivel)) { return GemMaterials [MAT_RED]; }
		if (piece.rawName.Equals (PieceId.fivec)) { return GemMaterials [MAT_VIOLET]; }
		if (piece.rawName.Equals (PieceId.fivem)) { return GemMaterials [MAT_GREEN]; }

		if (piece.rawName.Equals(PieceId.six)) { return GemMaterials [MAT_VIOLET]; }
		if (piece.rawName.Equals(PieceId.sixc)) { return GemMaterials [MAT_ORANGE]; }

		if (piece.rawName.Equals(PieceId.seven)) { return GemMaterials [MAT_ORANGE]; }

		return GemMaterials [MAT_RED];
	}

	public Material GetMaterialForHex(PiecePattern piece)
	{
		if (piece.rawName.Equals(PieceId.one)) { return GemMaterials [MAT_RED]; }

		if (piece.rawName.Equals(PieceId.two)) { return GemMaterials [MAT_YELLOW]; }

		if (piece.rawName.Equals(PieceId.three)) { return GemMaterials [MAT_GREEN]; }
		if (piece.rawName.Equals(PieceId.threeo)) { return GemMaterials [MAT_GREEN_LIGHT]; }
		// Several names share one material through the || checks; for example, threep and six both
		// give orange.
		if (piece.rawName.Equals(PieceId.threep) || piece.rawName.Equals(PieceId.six)) { return GemMaterials [MAT_ORANGE]; }

		if (piece.rawName.Equals(PieceId.four)) { return GemMaterials [MAT_BLUE]; }
		if (piece.rawName.Equals(PieceId.fourc) || piece.rawName.Equals(PieceId.fivec) 
			|| piece.rawName.Equals(PieceId.fivev)) { return GemMaterials [MAT_BLUE_DARK]; }
		if (piece.rawName.Equals(PieceId.fourr) || piece.rawName.Equals(PieceId.fours)) { return GemMaterials [MAT_BLUE]; }
		if (piece.rawName.Equals(PieceId.fourl) || piece.rawName.Equals(PieceId.fourz)) { return GemMaterials [MAT_RED_LIGHT]; }
		if (piece.rawName.Equals(PieceId.fourx) || piece.rawName.Equals(PieceId.fivex) 
			|| piece.rawName.Equals(PieceId.sixx)) { return GemMaterials [MAT_RED]; }
		if (piece.rawName.Equals(PieceId.fourp)) { return GemMaterials [MAT_BLUE_METAL]; }

		if (piece.rawName.Equals(PieceId.five) || piece.rawName.Equals(PieceId.sixc)) { return GemMaterials [MAT_VIOLET]; }

		return GemMaterials [MAT_RED];
	}

	// UPDATE COLORS FX
	public void UpdateColorFX()
	{

	}

}
