/*
 * Entity linking one user id, kept as text, to one group id.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public class GroupUserRestriction
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public string UserId { get; set; }
    }
}
