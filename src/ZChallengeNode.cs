/// <summary>
/// One challenge map node, holding its position, node kind and id.
/// </summary>
public struct ZChallengeNode
{
    public enum NodeType
    {
        NONE,
        LEVEL,
        GIFT_BOX,
        END,
    }

    public int position;
    public NodeType type;
    public int id;
}
