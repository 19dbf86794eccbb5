/// <summary>
/// The spinner's design data, as one SpinnerDesignEntity.
/// </summary>
public class GetSpinnerDesignDataResponse : ServerResponse
{
    public SpinnerDesignEntity data;
}
