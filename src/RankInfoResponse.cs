public class RankInfoResponse
{
    public class RankInfo
    {
        public int coin;
        public int trophy;
    }
}
