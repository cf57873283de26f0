/// <summary>
/// Pet categories run 0..PETD13; the unlock string holds one entry per category.
/// </summary>
public enum PetCategory
{
	PETD13 = 13
}
