/*
 * One fashion set as the fashion manager holds it: its id and the items that make it up.
 */
using System.Collections.Generic;

public class SingleSet
{
    public int m_SetId;
    public List<InvGameItem> Equipments = new List<InvGameItem>();
}
