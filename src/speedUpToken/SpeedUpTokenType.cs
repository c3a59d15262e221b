/*
 * Token1 to Token10 take values 1 to 10, FreeToken 11, and None 0.
 */
namespace jalnemex.strategy.speedUpToken {
    public enum SpeedUpTokenType {
        None,
        Token1,
        Token2,
        Token3,
        Token4,
        Token5,
        Token6,
        Token7,
        Token8,
        Token9,
        Token10,
        FreeToken
    }
}
