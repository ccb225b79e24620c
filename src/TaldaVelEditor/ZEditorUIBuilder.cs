/*
 * Builds the fixed option lists the level editor shows: the element-group menu, one element menu
 * per group, three layer menus, two drop tables and two target menus. Every method is static and
 * makes a new list on each call, so a caller can change its copy without affecting later calls.
 * Menu entries are GuiList items that pair a display label with an enum value and a flag, plus a
 * string for targets. Drop tables are DropCfgItem lists that pair a label and an element with a
 * numeric string.
 */
using UnityEngine;
using System.Collections.Generic;
using TaldaVel;
namespace TaldaVelEditor{
public static class ZEditorUIBuilder  
{

    /// <summary>
    /// Each of these 13 groups has a matching BuildObject…Menu below, such as Cell with
    /// BuildObjectCellMenu and RainBowCake with BuildObjectRainbowCakeMenu; the cirrus, ice and
    /// bubble menus have no group here.
    /// </summary>
    public static GuiList<Editor_Element_Group> BuildObjectMenu(){
        GuiList<Editor_Element_Group> menus = new GuiList<Editor_Element_Group>();
        menus.Add ("格子", Editor_Element_Group.Cell, false);
        menus.Add ("普通元素", Editor_Element_Group.Normal, false);
        menus.Add ("合成元素", Editor_Element_Group.Booster, false);
        menus.Add ("能量炸弹", Editor_Element_Group.EnergyBomb, false);
        menus.Add ("收集品", Editor_Element_Group.Collection, false);
        menus.Add("石头", Editor_Element_Group.Stone, false);
        menus.Add ("钻石", Editor_Element_Group.Statue, false);
        menus.Add ("灯泡", Editor_Element_Group.Bulb, false);
        menus.Add ("汉诺塔", Editor_Element_Group.Hanoi, false);
        menus.Add ("彩虹蛋糕", Editor_Element_Group.RainBowCake, false);
        menus.Add ("道具礼盒", Editor_Element_Group.GiftBox, false);
        menus.Add ("地毯包", Editor_Element_Group.JamBag, false);
        menus.Add ("其他", Editor_Element_Group.Other, false);
        return menus;
    }

    /// <summary>
    /// Cell options are the special element names NULL, AIR, EMPTY and RANDOM rather than objects
    /// that can be placed.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectCellMenu(){

        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add ("挖空", ZElementName.NULL, false);
        menus.Add ("穿透", ZElementName.AIR, false);
        menus.Add ("没元素", ZElementName.EMPTY, false);
        menus.Add ("随机", ZElementName.RANDOM, false);
        return menus;
    }

    /// <summary>
    /// The six colours NORMAL_A to NORMAL_F, in the same A-to-F order that the energy-bomb,
    /// rainbow-cake and drop-table lists use.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectNormalMenu(){
        
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add ("蓝色A", ZElementName.NORMAL_A, false);
        menus.Add ("黄色B", ZElementName.NORMAL_B, false);
        menus.Add ("白色C", ZElementName.NORMAL_C, false);
        menus.Add ("绿色D", ZElementName.NORMAL_D, false);
        menus.Add ("红色E", ZElementName.NORMAL_E, false);
        menus.Add ("紫色F", ZElementName.NORMAL_F, false);

        return menus;
    }

    /// <summary>
    /// Five booster elements; the same five also appear in both drop tables below.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectBoosterMenu(){
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add ("横消", ZElementName.LINE_H, false);
        menus.Add ("纵消", ZElementName.LINE_V, false);
        menus.Add ("炸弹", ZElementName.BOMB, false);
        menus.Add ("同色消", ZElementName.COLOR_ERASE, false);
        menus.Add ("田字消", ZElementName.SQUARE_ERASE, false);

        return menus;

    }
    /// <summary>
    /// One energy bomb per colour, paired A to F with the normal elements in the same order.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectEnergyBombMenu(){
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add ("蓝色炸弹", ZElementName.ENERGYBOMB_A, false);
        menus.Add ("黄色炸弹", ZElementName.ENERGYBOMB_B, false);
        menus.Add ("白色炸弹", ZElementName.ENERGYBOMB_C, false);
        menus.Add ("绿色炸弹", ZElementName.ENERGYBOMB_D, false);
        menus.Add ("红色炸弹", ZElementName.ENERGYBOMB_E, false);
        menus.Add ("紫色炸弹", ZElementName.ENERGYBOMB_F, false);

        return menus;
    }

    /// <summary>
    /// Three collection items first, then two generator variants for each item, named
    /// COLLECTIONn_GENm.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectCollectionMenu(){
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add ("收集品1", ZElementName.COLLECTION1, false);
        menus.Add ("收集品2", ZElementName.COLLECTION2, false);
        menus.Add ("收集品3", ZElementName.COLLECTION3, false);
        menus.Add ("生成1-1", ZElementName.COLLECTION1_GEN1, false);
        menus.Add ("生成1-2", ZElementName.COLLECTION1_GEN2, false);
        menus.Add ("生成2-1", ZElementName.COLLECTION2_GEN1, false);
        menus.Add ("生成2-2", ZElementName.COLLECTION2_GEN2, false);
        menus.Add ("生成3-1", ZElementName.COLLECTION3_GEN1, false);
        menus.Add ("生成3-2", ZElementName.COLLECTION3_GEN2, false);
        return menus;
    }

    /// <summary>
    /// The stone, statue, bulb, hanoi, gift-box and jam-bag menus each list their element's
    /// numbered variants in ascending order.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectStoneMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("石头1", ZElementName.STONE_L1, false);
        menus.Add("石头2", ZElementName.STONE_L2, false);
        return menus;
    }

    public static GuiList<ZElementName> BuildObjectStatueMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("钻石1", ZElementName.STATUE_1, false);
        menus.Add("钻石2", ZElementName.STATUE_2, false);
        menus.Add("钻石3", ZElementName.STATUE_3, false);
        return menus;
    }

    public static GuiList<ZElementName> BuildObjectBulbMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("灯泡1", ZElementName.BULB_1, false);
        menus.Add("灯泡2", ZElementName.BULB_2, false);
        return menus;
    }

    public static GuiList<ZElementName> BuildObjectHanoiMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("汉诺塔1", ZElementName.HANOI_L1, false);
        menus.Add("汉诺塔2", ZElementName.HANOI_L2, false);
        menus.Add("汉诺塔3", ZElementName.HANOI_L3, false);
        return menus;
    }

    /// <summary>
    /// Returns the plain NORMAL_A to NORMAL_F values, so a colour picked here is the same enum
    /// value as one picked in BuildObjectNormalMenu; only the labels differ.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectRainbowCakeMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("蓝色", ZElementName.NORMAL_A, false);
        menus.Add("黄色", ZElementName.NORMAL_B, false);
        menus.Add("白色", ZElementName.NORMAL_C, false);
        menus.Add("绿色", ZElementName.NORMAL_D, false);
        menus.Add("红色", ZElementName.NORMAL_E, false);
        menus.Add("紫色", ZElementName.NORMAL_F, false);
        return menus;
    }

    public static GuiList<ZElementName> BuildObjectGiftBoxMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("礼盒1", ZElementName.GIFT_BOX1, false);
        menus.Add("礼盒2", ZElementName.GIFT_BOX2, false);
        menus.Add("礼盒3", ZElementName.GIFT_BOX3, false);
        return menus;
    }

    public static GuiList<ZElementName> BuildObjectJamBagMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("地毯包1", ZElementName.JAM_BAG1, false);
        menus.Add("地毯包2", ZElementName.JAM_BAG2, false);
        menus.Add("地毯包3", ZElementName.JAM_BAG3, false);
        return menus;
    }

    /// <summary>
    /// The cirrus, ice and bubble menus each end with an entry mapped to ZElementName.EMPTY rather
    /// than to a layer element, and the caller receives it like any other value.
    /// </summary>
    public static GuiList<ZElementName> BuildCirrusMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("藤蔓1", ZElementName.CIRRUS_L1, false);
        menus.Add("藤蔓2", ZElementName.CIRRUS_L2, false);
        menus.Add("藤蔓3", ZElementName.CIRRUS_L3, false);
        menus.Add("删除", ZElementName.EMPTY, false);
        return menus;
    }


    public static GuiList<ZElementName> BuildIceMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("蜂蜜1层", ZElementName.ICE_1, false);
        menus.Add("蜂蜜2层", ZElementName.ICE_2, false);
        menus.Add("删除", ZElementName.EMPTY, false);
        return menus;
    }


    public static GuiList<ZElementName> BuildBubbleMenu()
    {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("泡泡", ZElementName.BUBBLE, false);
        menus.Add("删除", ZElementName.EMPTY, false);
        return menus;
    }

    /// <summary>
    /// Leftover objects that each have a single element value with no numbered variants.
    /// </summary>
    public static GuiList<ZElementName> BuildObjectOtherMenu() {
        GuiList<ZElementName> menus = new GuiList<ZElementName>();
        menus.Add("勺子", ZElementName.DIAMOND, false);
        menus.Add("轮胎", ZElementName.TIRE, false);
        menus.Add("气球", ZElementName.BALLOON, false);
        menus.Add("金币", ZElementName.COIN, false);
        menus.Add("面包机", ZElementName.BREAD_MACHINE, false);
        menus.Add("蛋糕盘", ZElementName.DISH, false);
        menus.Add("冰山", ZElementName.ICEBERG, false);
        return menus;
    }

    /// <summary>
    /// Drop table for the board. The third argument is a numeric string: "1" for each of the six
    /// normal colours and "0" for every other entry, so only the normal colours start above zero.
    /// </summary>
    public static List<DropCfgItem> BuildDropCfg(){
        List<DropCfgItem> list = new List<DropCfgItem>();
        list.Add(new DropCfgItem("蓝色", ZElementName.NORMAL_A, "1"));//普通消除物
        list.Add(new DropCfgItem("黄色", ZElementName.NORMAL_B, "1"));
        list.Add(new DropCfgItem("白色", ZElementName.NORMAL_C, "1"));
        list.Add(new DropCfgItem("绿色", ZElementName.NORMAL_D, "1"));
        list.Add(new DropCfgItem("红色", ZElementName.NORMAL_E, "1"));
        list.Add(new DropCfgItem("紫色", ZElementName.NORMAL_F, "1"));

        list.Add(new DropCfgItem("蓝炸弹", ZElementName.ENERGYBOMB_A, "0"));//能量炸弹
        list.Add(new DropCfgItem("黄炸弹", ZElementName.ENERGYBOMB_B, "0"));
        list.Add(new DropCfgItem("白炸弹", ZElementName.ENERGYBOMB_C, "0"));
        list.Add(new DropCfgItem("绿炸弹", ZElementName.ENERGYBOMB_D, "0"));
        list.Add(new DropCfgItem("红炸弹", ZElementName.ENERGYBOMB_E, "0"));
        list.Add(new DropCfgItem("紫炸弹", ZElementName.ENERGYBOMB_F, "0"));

        list.Add(new DropCfgItem("横消", ZElementName.LINE_H, "0"));
        list.Add(new DropCfgItem("竖消", ZElementName.LINE_V, "0")); 
        list.Add(new DropCfgItem("炸弹", ZElementName.BOMB, "0"));
        list.Add(new DropCfgItem("同色消", ZElementName.COLOR_ERASE, "0"));
        list.Add(new DropCfgItem("田字消", ZElementName.SQUARE_ERASE, "0"));

        list.Add(new DropCfgItem("金币", ZElementName.COIN, "0"));

        list.Add(new DropCfgItem("冰块", ZElementName.ICE_1, "0"));

        list.Add(new DropCfgItem("石头1", ZElementName.STONE_L1, "0"));
        list.Add(new DropCfgItem("石头2", ZElementName.STONE_L2, "0"));

        list.Add(new DropCfgItem("汉诺塔1", ZElementName.HANOI_L1, "0"));
        list.Add(new DropCfgItem("汉诺塔2", ZElementName.HANOI_L2, "0"));
        list.Add(new DropCfgItem("汉诺塔3", ZElementName.HANOI_L3, "0"));

        // JELLY_L1 and JELLY_L2 appear only in this table and in none of the menus above.
        list.Add(new DropCfgItem("果冻1(概率)", ZElementName.JELLY_L1, "0"));
        list.Add(new DropCfgItem("果冻2(概率)", ZElementName.JELLY_L2, "0"));

        list.Add(new DropCfgItem("地毯包1", ZElementName.JAM_BAG1, "0"));
        list.Add(new DropCfgItem("地毯包2", ZElementName.JAM_BAG2, "0"));
        list.Add(new DropCfgItem("地毯包3", ZElementName.JAM_BAG3, "0"));
        return list;
    }

    /// <summary>
    /// A second drop table with its own starting values: LINE_H, LINE_V, BOMB and SQUARE_ERASE
    /// start at "10" and every other entry at "0". It adds WOOD_1 to WOOD_3 and ICE_2, and leaves
    /// out the normal colours, coin, jelly and jam bags found in BuildDropCfg.
    /// </summary>
    public static List<DropCfgItem> BuildMagicBoxDropCfg()
    {
        List<DropCfgItem> list = new List<DropCfgItem>();
        list.Add(new DropCfgItem("横消", ZElementName.LINE_H, "10"));
        list.Add(new DropCfgItem("竖消", ZElementName.LINE_V, "10"));
        list.Add(new DropCfgItem("炸弹", ZElementName.BOMB, "10"));
        list.Add(new DropCfgItem("田字消", ZElementName.SQUARE_ERASE, "10"));
        

        // COLOR_ERASE is the only booster in this table that starts at "0".
        list.Add(new DropCfgItem("同色消", ZElementName.COLOR_ERASE, "0"));

        list.Add(new DropCfgItem("蓝炸弹", ZElementName.ENERGYBOMB_A, "0"));
        list.Add(new DropCfgItem("黄炸弹", ZElementName.ENERGYBOMB_B, "0"));
        list.Add(new DropCfgItem("白炸弹", ZElementName.ENERGYBOMB_C, "0"));
        list.Add(new DropCfgItem("绿炸弹", ZElementName.ENERGYBOMB_D, "0"));
        list.Add(new DropCfgItem("红炸弹", ZElementName.ENERGYBOMB_E, "0"));
        list.Add(new DropCfgItem("紫炸弹", ZElementName.ENERGYBOMB_F, "0"));

        list.Add(new DropCfgItem("蜂蜜1", ZElementName.ICE_1, "0"));
        list.Add(new DropCfgItem("蜂蜜2", ZElementName.ICE_2, "0"));


        // WOOD_1 to WOOD_3 appear only in this table.
        list.Add(new DropCfgItem("木板1", ZElementName.WOOD_1, "0"));
        list.Add(new DropCfgItem("木板2", ZElementName.WOOD_2, "0"));
        list.Add(new DropCfgItem("木板3", ZElementName.WOOD_3, "0"));

        list.Add(new DropCfgItem("石头1", ZElementName.STONE_L1, "0"));
        list.Add(new DropCfgItem("石头2", ZElementName.STONE_L2, "0"));

        list.Add(new DropCfgItem("汉诺塔1", ZElementName.HANOI_L1, "0"));
        list.Add(new DropCfgItem("汉诺塔2", ZElementName.HANOI_L2, "0"));
        list.Add(new DropCfgItem("汉诺塔3", ZElementName.HANOI_L3, "0"));


        return list;
    }

    /// <summary>
    /// Colour targets: only NORMAL_A and NORMAL_B are passed true with "10", and the other four are
    /// passed false with an empty string.
    /// </summary>
    public static GuiList<ZLvTarget> BuildNormalTarget(){
        GuiList<ZLvTarget> menus = new GuiList<ZLvTarget>();
        menus.Add("蓝色", ZLvTarget.NORMAL_A, true, "10");
        menus.Add("黄色", ZLvTarget.NORMAL_B, true, "10");
        menus.Add("白色", ZLvTarget.NORMAL_C, false, string.Empty);
        menus.Add("绿色", ZLvTarget.NORMAL_D, false, string.Empty);
        menus.Add("红色", ZLvTarget.NORMAL_E, false, string.Empty);
        menus.Add("紫色", ZLvTarget.NORMAL_F, false, string.Empty);
        return menus;
    }

    /// <summary>
    /// Every special target starts false with an empty string. Several share a name with an element
    /// from the menus above, such as DIAMOND, BALLOON, COIN, TIRE, STATUE and BUBBLE, but these are
    /// ZLvTarget values, not ZElementName.
    /// </summary>
    public static GuiList<ZLvTarget> BuildSpecialTarget(){
        GuiList<ZLvTarget> menus = new GuiList<ZLvTarget>();
        menus.Add("沙地", ZLvTarget.SAND, false, string.Empty);
        menus.Add("勺子", ZLvTarget.DIAMOND, false, string.Empty);
        menus.Add("果酱", ZLvTarget.JAM, false, string.Empty);
        menus.Add("气球", ZLvTarget.BALLOON, false, string.Empty);
        menus.Add("金币", ZLvTarget.COIN, false, string.Empty);
        menus.Add("轮胎", ZLvTarget.TIRE, false, string.Empty);
        menus.Add("灯泡", ZLvTarget.BULB, false, string.Empty);
        menus.Add("盆栽", ZLvTarget.PLANT, false, string.Empty);
        menus.Add("毛巾", ZLvTarget.TOWEL, false, string.Empty);
        menus.Add("钻石", ZLvTarget.STATUE, false, string.Empty);
        menus.Add("泡泡", ZLvTarget.BUBBLE, false, string.Empty);
        return menus;
    }
}
}
