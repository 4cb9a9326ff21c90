/*
 * The kinds of attribute an item, a gem, a wing, a set or a training adds. The numbers of the
 * kinds that the hero's attribute screen shows are those of AttrForUI, so that HeroAttrData can
 * ask every attribute source by the shown kind; the config tables name a kind by this number.
 */
public enum ItemAddAttr
{
    ItemAttr_VIT = 2,
    ItemAttr_STR = 3,
    ItemAttr_AGI = 4,
    ItemAttr_INT = 5,
    ItemAttr_Attack = 6,
    ItemAttr_AttackPower = 8,
    ItemAttr_CriClass = 9,
    ItemAttr_HP = 15,
    ItemAttr_ArmorClass = 16,
    ItemAttr_WaterRes = 17,
    ItemAttr_FireRes = 18,
    ItemAttr_PoisonRes = 19,
    ItemAttr_LightRes = 20,
    ItemAttr_DodgeClass = 21,
    ItemAttr_AllRes = 32,
    ItemAttr_NeedLvReduce = 33,
}
