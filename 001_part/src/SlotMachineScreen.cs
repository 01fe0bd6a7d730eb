public class SlotMachineScreen : IScreen
{
}
