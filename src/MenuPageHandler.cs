using UnityEngine;

/// <summary>
/// The main menu's pages. The train selection screen uses only its share flag.
/// </summary>
public class MenuPageHandler : MonoBehaviour
{
	/// <summary>
	/// True while a purchase was started for a single locked train.
	/// </summary>
	public static bool IntrainUnlockShare;
}
