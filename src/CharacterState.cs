using UnityEngine;

/// <summary>
/// 주인공(Ann)의 상태
/// None is 0, the state before the heroine is placed. She stands in Stop (Browse when idle a while);
/// with Browse, Stop and LadderMiss her room shows its arrows (Room); Clear and Dead end the stage
/// (GameField).
/// </summary>
public enum CharacterState
{
    None,
    Plane,          // 서있음 (read by Room as standing; she stands in Stop)
    Idle,           // 대기 (read by TutorialGearUI as standing)
    Browse,         // 둘러보기
    Move,           // 걷기
    Stop,           // 멈춤
    FeelAha,        // 길이 없음을 알아챔
    UseLamp,        // 램프 들기
    Ladder,         // 사다리 오르내림
    LadderMiss,     // 사다리가 없음
    ClosetEnter,    // 옷장 들어감
    ClosetLeave,    // 옷장 나옴
    CallPutUp,      // 전화 받음
    CallPutDown,    // 전화 끊음
    CompassJump,    // 나침반 밟음
    Magnetic,       // 자성체 작동
    Ventilation,    // 배기기 스위치 작동
    Exit,           // 출구로 나감
    Clear,          // 스테이지 클리어
    Die,            // 죽는 중
    Dead,           // 죽음
}
