/// <summary>
/// Joins skinned meshes onto one skeleton; VertexAssign only holds one.
/// </summary>
public class Stitcher
{
}
