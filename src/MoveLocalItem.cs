/// <summary>
/// The crane cord end: a LineItem whose value is the cord length, kept in the global namespace for
/// CraneControl. Set axis to (0,-1,0) under the arm's connect root so the length is measured down.
/// </summary>
public class MoveLocalItem : JointItems.LineItem
{
}
