/*
 * Loads the battle scene and checks the sizes of its tables, the player's starting sword group,
 * single pocket item and picked skill, and the town units spawned on the map, then runs 5.5
 * seconds and looks for the opening line among the text boxes.
 */
using UnityEngine.UI;

public class BattleSetupTests : World
{
    [Fact]
    public void The_battle_loads_its_tables_swords_town_units_and_the_players_first_item_and_skill()
    {
        var game = Battle();
        Assert.Equal(10, game.m_EnemyList.Count);
        Assert.Equal(17, game.m_ItemList.Count);
        Assert.Equal("SwordLand", game.m_SkillList[0].strName);
        Assert.Equal(13, game.m_SwordList[13].iSwordNum);
        Assert.Equal(new List<int> { 0 }, game.iPlayerOwnSwordGroup);
        Assert.True(game.GetComponent<MapGenerator>().m_EnvUnitsMemory.Count > 10);
        Assert.True(game.m_CurrEnemyList.Count > 0);
        Assert.True(game.m_CurrCompanionList.Count > 2);
        Assert.Single(game.m_PlayerUnit.m_PocketItemList);
        Assert.True(game.m_PlayerUnit.m_CurrSkill.bCurrentPick);

        Host.Run(5.5f);
        Assert.Contains(game.m_TextBox, box => box.GetComponent<Text>().text == "Just 7 Days Left... Until,");
    }
}
