// Stand-in for Behavior Designer's Basic.SharedVariables.SetSharedGameObject task: copies one shared GameObject into another.
namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    public class SetSharedGameObject : Action
    {
        public SharedGameObject targetValue = new SharedGameObject();
        public SharedGameObject storeResult = new SharedGameObject();

        public override TaskStatus OnUpdate()
        {
            storeResult.Value = targetValue.Value;
            return TaskStatus.Success;
        }
    }
}
