/// <summary>
/// Frame whose draggable buff list returns to its start position each time it opens.
/// </summary>
public class FightAttrBuffFrame : IFrame {

    public UIDraggablePanel curDragPannel;

    protected override void  OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            curDragPannel.ResetPosition();
        }
    }

}
