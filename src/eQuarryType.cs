public enum eQuarryType
{
    MY = 0,
    TARGET,
    Revenge,
}
