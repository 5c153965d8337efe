/*
 * Auction states; Subhasta.Estat stores their numbers 0, 1 and 2.
 */
namespace SubhastesService.Entities
{
    public enum enumEstatSubhasta
    {
        Esperant, Iniciada, Finalitzada
    }
}
