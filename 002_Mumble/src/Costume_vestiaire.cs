// A costume of a wardrobe, in its versions for each genre and hierarchy of avatar.
[System.Serializable]
public class Costume_vestiaire
{
    public string nom_costume;
    public Costume_avatar[] costumes_avatars;

    public Costume_avatar get_costume_player(string genre, string hierarchie)
    {
        Costume_avatar meme_genre = null;
        foreach (Costume_avatar costume in costumes_avatars)
        {
            if (costume.genre == genre && costume.hierarchie == hierarchie)
            {
                return costume;
            }
            if (meme_genre == null && costume.genre == genre)
            {
                meme_genre = costume;
            }
        }
        return meme_genre;
    }
}
