/*
 * Starts the lobby and checks the stage browser and the day-night sky. With stage progress 1
 * loaded from a save, HomeTown shows its text and arrows, time runs 60 s to night and 60 s back to
 * day, and browsing right rebuilds the map for the locked CastleCity.
 */
using UnityEngine.UI;

public class LobbyTests : World
{
    [Fact]
    public void Lobby_start_shows_the_world_loads_stage_progress_plays_music_and_turns_the_sky_to_night_and_back()
    {
        // Stage progress 1 is written before the lobby starts, so it is loaded at start.
        Directory.CreateDirectory(SaveFolder);
        File.WriteAllText(SavedFile("SaveStageData"), "{\"iFinalStage\":1}");
        var lobby = Lobby();

        Assert.Equal(1, BGMManager.iFinalStage);
        Assert.Equal("HomeTown", lobby.Text_WorldMapName.text);
        Assert.StartsWith("Zombie invaded your Town", lobby.Text_StageDes.text);
        Assert.False(lobby.m_MapLeftButton.enabled);
        Assert.True(lobby.m_MapRightButton.enabled);
        Assert.False(lobby.m_LockButton.activeSelf);
        Assert.True(BGMManager.Instance.m_AudioSources[0].isPlaying);

        // Sixty seconds bring night, with the stars on and no light; sixty more bring back day,
        // with the light above 0.9, the sun rotated, the sky texture offset above -0.25 and the
        // music near full volume.
        Host.Run(60f);
        Assert.False(lobby.bIsDay);
        Assert.True(lobby.m_Stars.gameObject.activeSelf);
        Assert.Equal(0f, lobby.m_LightInfo.intensity);
        Host.Run(60f);
        Assert.True(lobby.bIsDay);
        Assert.False(lobby.m_Stars.gameObject.activeSelf);
        Assert.True(lobby.m_LightInfo.intensity > 0.9f);
        Assert.NotEqual(Quaternion.identity, lobby.m_Light.transform.localRotation);
        Assert.True(lobby.m_SkyDomeRenderer.materials[0].mainTextureOffset.x > -0.25f);
        Assert.True(BGMManager.Instance.m_AudioSources[0].volume > 0.49f);
    }

    [Fact]
    public void Browsing_right_shows_the_locked_castle_city_and_respawns_the_map()
    {
        var lobby = Lobby();
        var map = lobby.GetComponent<MapGenerator>();
        EnvUnit firstPiece = map.m_EnvUnitsMemory[0];

        // After 0.1 s the old first map piece is destroyed and the castle is spawned as the new
        // first piece.
        lobby.StageChangeRight();
        Host.Run(0.1f);
        Assert.Equal("CastleCity", lobby.Text_WorldMapName.text);
        Assert.True(lobby.m_LockButton.activeSelf);
        Assert.Equal("previous stage must be cleared, first", lobby.Text_StageDes.text);
        // CastleCity is locked, and the right arrow is disabled there.
        Assert.False(lobby.m_MapRightButton.enabled);
        Assert.False(firstPiece);
        Assert.Equal("Castle(Clone)", map.m_EnvUnitsMemory[0].name);

        lobby.StageChangeLeft();
        Host.Run(0.1f);
        Assert.Equal("HomeTown", lobby.Text_WorldMapName.text);
        Assert.False(lobby.m_LockButton.activeSelf);
    }
}
