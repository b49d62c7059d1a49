/*
 * The entry point that activates the app with given activation arguments.
 */
namespace TalvaNor.Contracts.Services;

public interface IActivationService
{
    Task ActivateAsync(object activationArgs);
}
