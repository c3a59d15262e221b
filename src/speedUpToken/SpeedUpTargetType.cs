/*
 * What a speed-up token can target; None, value 0, is the default.
 */
namespace jalnemex.strategy.speedUpToken {
    public enum SpeedUpTargetType {
        None,
        Entity,
        Troops,
        Research,
        ExplorationTask
    }
}
