public class FireManQuestController : BaseQuest
{
    public static FireManQuestController Instance;
    public int peopleToSave;
    int savedPeople;

    void Awake()
    {
        Instance = this;
    }

    public void SavePeopleStep()
    {
        savedPeople++;
        ProgressText(savedPeople + " / " + peopleToSave);
        if (savedPeople >= peopleToSave)
            Completed(true);
    }
}
