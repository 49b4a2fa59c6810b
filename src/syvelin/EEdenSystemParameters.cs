/*
 * System parameter ids in two bands. Application through HeartBeat take 1000000 to 1000004. From
 * 1010000 a UserData block follows, and each of its later entries equals the EEveCommand value of
 * the same topic; for example, DbMd5 is 1010007, like CmdQueryDbMd5.
 */
namespace syvelin
{
    public enum EEdenSystemParameters
    {
        Application = 1000000,
        Monitor = 1000001,
        Command = 1000002,
        Relation = 1000003,
        HeartBeat = 1000004,
        UserData = 1010000,
        // Requests: the number of the matching EEveCommand, whose replies carry the same id.
        ParametersUID = 1010001,
        /// <summary>
        /// The numbering has gaps: 1010003, 1010014, 1010020, 1010026 and 1010031 are used in
        /// EEveCommand but have no parameter entry here.
        /// </summary>
        ParametersConfiguration = 1010002,
        ParameterUIConfiguration = 1010004,
        UserUi = 1010005,
        Donwload = 1010006,
        DbMd5 = 1010007,
        DbMaxSize = 1010008,
        Level = 1010009,
        FolderDelete = 1010010,
        FolderCreate = 1010011,
        FileDelete = 1010012,
        FileCreate = 1010013,
        FileMd5 = 1010015,
        DbChange = 1010016,
        Serial = 1010017,
        Ready = 1010018,
        ClientsCount = 1010019,
        TimeStamp = 1010021,
        Message = 1010022,
        ParameterSettings = 1010023,
        ExecuteCommandLine = 1010024,
        CustomData = 1010025,
        FileData = 1010027,
        Version = 1010028,
        ParameterCustomData = 1010029,
        EnableRawBusMessage = 1010030,
        LicenseID = 1010032,
        Quantum = 1010033,
        UserProject = 1010034,
        LogClients = 1010035,
        ServerName = 1010036
    }
}
