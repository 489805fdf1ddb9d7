/// <summary>
/// Two shadow compatibility choices: none, or no blend operation.
/// </summary>
public enum ShadowCompatibilityMode
{
	None,
	NoBlendOp
}
