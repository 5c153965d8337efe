/*
 * Request result that also carries the auction a user joined.
 */
using SubhastesService.Entities;

namespace SubhastesService
{
    public class ResultPeticioParticipar : ResultPeticio
    {
        public Subhasta Subhasta { get; set; }
    }
}
