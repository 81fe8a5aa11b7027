// Stands in for Acr.UserDialogs (package Acr.UserDialogs): only the InputType enum, the one member the app names.
namespace Acr.UserDialogs
{
    public enum InputType
    {
        Default,
        Email,
        Name,
        Number,
        DecimalNumber,
        Password,
        NumericPassword,
        Phone,
        Url
    }
}
