namespace Renmevik.Library.Base
{
    /// <summary>
    /// Hands out the token of a new query (each one with the next id).
    /// </summary>
    public static class QueryTokenGenerator
    {
        public static QueryToken GenerateNewQueryToken()
        {
            return new QueryToken();
        }
    }
}
