/*
 * Declares empty interfaces, one for each SE5000 wizard page view model. None has a member, so a
 * view model meets its interface just by listing it. Code that holds one of these types can call
 * nothing on it without a cast, so each interface serves only as a distinct type identity, for
 * example when a page is looked up by type.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces
{
    // Page view-model interfaces, written from their implementers in part 177 and the registrations in 138.
    public interface IConfigureTachoViewModel
    {
    }

    public interface IInsertCableViewModel
    {
    }

    public interface IManufacturerSelectionViewModel
    {
    }

    public interface IOEMPartNumberViewModel
    {
    }

    public interface ISE5000FinalWizardPageViewModel
    {
    }

    public interface ISE5000MenuViewModel
    {
    }

    public interface ISE5000ParametersViewModel
    {
    }

    public interface ISE5000ReadParametersViewModel
    {
    }

    public interface ISE5000SaveUserConfigViewModel
    {
    }

    public interface ISE5000UserConfigsViewModel
    {
    }

    public interface ISE5000WriteParametersViewModel
    {
    }

    public interface ITachoNotSupportedViewModel
    {
    }

    public interface ITachoSelectViewModel
    {
    }

    public interface IVehicleSelectionViewModel
    {
    }

    public interface IVerifyTachoViewModel
    {
    }

}
