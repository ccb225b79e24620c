  /// <summary>
  /// Scene context where audio plays: common, lobby or game.
  /// </summary>
  public enum WhereAudioPlay
    {
        Commom = 0,
        Lobby = 1,
        Game = 2
    }
