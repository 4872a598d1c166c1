/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace De.Selmerex.Din66025
{
  public class G86
  {
    #region constructor

    public G86()
    {
    }

    #endregion
  }
}
