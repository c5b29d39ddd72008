using UnityEngine;

/// <summary>
/// Layout values per screen. One set: the 1024x768 screen (100 pixels a world unit, so an
/// orthographic size of 3.84 shows the whole height). Offsets are added to the scene's own
/// positions, so zero keeps the scene as built; *Position values are set as they are.
/// </summary>
public class ResolutionManager
{
	private static ResolutionManager instance;

	public static ResolutionManager Instance()
	{
		if (instance == null)
		{
			instance = new ResolutionManager();
		}
		return instance;
	}

	// Orthographic camera sizes: half the screen height in world units.
	public readonly float ortho = 3.84f;
	public readonly float puzzle_ortho = 3.84f;
	public readonly float shop_ortho = 3.84f;
	public readonly float buy_ortho = 3.84f;

	// TextMesh.characterSize of dialog and shop texts; the wrap widths are made for 0.1.
	public readonly float gameplay_dialogFontSize = 0.1f;
	// How far the add-profile window moves up while the keyboard is open.
	public readonly float menuMain_addProfileOffset = 1f;
	public readonly float shop_backgroundScaleX = 1f;

	public readonly bool level_extendedBackground = false;
	public readonly bool puzzle_expose = false;

	public readonly Vector3 gameplay_buttonsScale = Vector3.one;
	public readonly Vector3 gui_anchorScale = Vector3.one;
	public readonly Vector3 menuMain_dialogScale = Vector3.one;
	public readonly Vector3 menuMap_buttonsScale = Vector3.one;
	public readonly Vector3 puzzle_scale = Vector3.one;
	public readonly Vector3 shop_buttonsScale = Vector3.one;

	public readonly Vector3 buy_cameraOffset = Vector3.zero;
	public readonly Vector3 level_areaAmuletsOffset = Vector3.zero;
	public readonly Vector3 level_areaBasesOffset = Vector3.zero;
	public readonly Vector3 level_cameraOffset = Vector3.zero;
	public readonly Vector3 level_infoOpenCloseOffset = Vector3.zero;
	public readonly Vector3 level_infoPanelOffset = Vector3.zero;
	public readonly Vector3 level_menuButtonOffset = Vector3.zero;
	public readonly Vector3 level_skipButtonOffset = Vector3.zero;
	public readonly Vector3 menuMain_cameraOffset = Vector3.zero;
	public readonly Vector3 menuMap_cameraOffset = Vector3.zero;
	public readonly Vector3 menuMap_sphereOffset = Vector3.zero;
	public readonly Vector3 puzzle_buttonsOffset = Vector3.zero;
	public readonly Vector3 puzzle_exposeOffset = Vector3.zero;

	// Main menu: the welcome dialog sits at the centre; its ButtonsDalvetra group (more games,
	// newsletter) goes to the lower right corner.
	public readonly Vector3 menuMain_dialogPosition = Vector3.zero;
	public readonly Vector3 menuMain_dialogDalvetraPosition = new Vector3(3.6f, -3.0f, 0f);

	// Shop category bar (local to CategoryBar): a row along the top, buttons k = -2..2 at
	// position + disp * k, quit at disp * 2.7; the episodes and money buttons take x from
	// k = -2 and -1 on a second row at y 2.451328.
	public readonly Vector3 shop_buttonsPosition = new Vector3(-0.5f, 3.25f, 0f);
	public readonly Vector3 shop_buttonsDisp = new Vector3(1.6f, 0f, 0f);
}
