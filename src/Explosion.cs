/*
 * Resolves a bomb blast on a grid of rooms. Explode damages the units in the exploded room and
 * each of its four walls. For each side whose wall type is Nothing, Crack or Collapse, and whose
 * neighbouring cell lies inside the stage, it also damages the facing wall of the room next door.
 * It then plays a break sound once if any wall reported damage, and shakes the main camera. Rooms
 * are found by reading an index from GameContext's stage grid and passing it to RoomManager, which
 * can yield null for a cell. BombShakeRooms walks the same grid outward from a room, calling
 * ShakeRoom with a level that grows with distance.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own; every call reads the shared GameContext and RoomManager instances, so
/// the stage grid must be set up before Explode runs.
/// </summary>
public class Explosion {
    /// <summary>
    /// Side indices for the Room wall methods. FRONT is the +Y neighbour, BACK -Y, RIGHT +X and
    /// LEFT -X, so the pairs 0/2 and 1/3 name the two faces of one shared wall.
    /// </summary>
    private const int FRONT = 0;
    private const int RIGHT = 1;
    private const int BACK = 2;
    private const int LEFT = 3;

    public Explosion(){
    }
    // explodedRoom 기준으로 상하좌우의 파괴 가능한 파괴창을 확인하고 파괴창을 파괴한다.
    public void Explode(Room explodedRoom)
    {
        // Both singletons are fetched once and reused for every neighbour lookup below.
        GameContext context = GameContext.GetInstance;
        RoomManager roomManager = RoomManager.GetInstance;

        // Grid coordinates of the room; they index stage.rooms and decide which neighbours exist,
        // e.g. a room at Y = 0 has no BACK neighbour.
        int roomPositionX = explodedRoom.positionX;
        int roomPositionY = explodedRoom.positionY;

        bool isDamaged = false;         // 적어도 파괴창이 몇개라도 파괴되었는지 체크하는 Flag
        
        // The explosion sound plays on every call, before any damage is resolved, whether or not a
        // wall breaks.
        context.Audio.PlaySound( "snd_BombBox_explode" );

        // Units inside the exploded room are damaged first, independent of any wall.
        explodedRoom.BeDamagedUnit();
        // 1. explodedRoom 위(Front)의 Wall 체크
        if( explodedRoom.BeDamagedWall( FRONT ) ) {
            isDamaged = true;
        }

        // 위칸 체크
        if( roomPositionY < context.stage.Height - 1 ) {
            // Wall이 없고, 균열을 발생시킨다.
            if( explodedRoom.GetWallType( FRONT ) == RoomWallType.Nothing ||
                explodedRoom.GetWallType( FRONT ) == RoomWallType.Crack ||
                explodedRoom.GetWallType( FRONT ) == RoomWallType.Collapse ) {
                // Reached only when the room has a row above (Y < Height - 1) and its front wall
                // type is Nothing, Crack or Collapse. That type is read after BeDamagedWall(FRONT)
                // has run, and any other type keeps the blast on this side.
                int tempRoomIndex = context.stage.rooms[ roomPositionX, roomPositionY + 1 ];
                // A cell's index can map to null in RoomManager, so an empty cell is skipped
                // instead of damaged.
                Room tempRoom = roomManager[ tempRoomIndex ];
                if( tempRoom != null ) {
                    // The upper room's BACK face is the other side of this room's FRONT wall; a
                    // true result from either face sets isDamaged.
                    if( tempRoom.BeDamagedWall( BACK ) ) {
                        isDamaged = true;
                    }
                }
            }
        }
        
        // 2. explodedRoom 뒤(Back)의 Wall 체크
        if( explodedRoom.BeDamagedWall( BACK ) ) {
            isDamaged = true;
        }

        // 아래칸 체크
        if( roomPositionY >= 1 ) {
            // Mirror of the front case: with Y >= 1 and a passable back wall, the room at Y - 1
            // has its FRONT face damaged. For Y = 0 the lookup is skipped, so row -1 is never
            // read.
            if( explodedRoom.GetWallType( BACK ) == RoomWallType.Nothing ||
                explodedRoom.GetWallType( BACK ) == RoomWallType.Crack ||
                explodedRoom.GetWallType( BACK ) == RoomWallType.Collapse ) {
                int tempRoomIndex = context.stage.rooms[ roomPositionX, roomPositionY - 1 ];
                Room tempRoom = roomManager[ tempRoomIndex ];
                if( tempRoom != null ) {
                    if( tempRoom.BeDamagedWall( FRONT ) ) {
                        isDamaged = true;
                    }
                }
            }
        }

        // 3. explodedRoom 오른쪽(Right)의 Wall 체크
        if( explodedRoom.BeDamagedWall( RIGHT ) ) {
            isDamaged = true;
        }

        // 오른쪽 칸 체크
        if( roomPositionX < context.stage.Width - 1 ) {
            // With Width 5, a room at X = 4 fails X < 4 and never gets here, while a room at X = 3
            // damages the LEFT face of the room at X = 4.
            if( explodedRoom.GetWallType( RIGHT ) == RoomWallType.Nothing ||
                explodedRoom.GetWallType( RIGHT ) == RoomWallType.Crack ||
                explodedRoom.GetWallType( RIGHT ) == RoomWallType.Collapse ) {
                int tempRoomIndex = context.stage.rooms[ roomPositionX + 1, roomPositionY ];
                Room tempRoom = roomManager[ tempRoomIndex ];
                if( tempRoom != null ) {
                    if( tempRoom.BeDamagedWall( LEFT ) ) {
                        isDamaged = true;
                    }
                }
            }
        }

        // 4. explodedRoom 왼쪽(Left)의 Wall 체크
        if( explodedRoom.BeDamagedWall( LEFT ) ) {
            isDamaged = true;
        }

        // 왼쪽 칸 체크
        if( roomPositionX >= 1 ) {
            // Same rule on the left: needs X >= 1 and a passable left wall, then damages the RIGHT
            // face of the room at X - 1.
            if( explodedRoom.GetWallType( LEFT ) == RoomWallType.Nothing ||
                explodedRoom.GetWallType( LEFT ) == RoomWallType.Crack ||
                explodedRoom.GetWallType( LEFT ) == RoomWallType.Collapse ) {
                int tempRoomIndex = context.stage.rooms[ roomPositionX - 1, roomPositionY ];
                Room tempRoom = roomManager[ tempRoomIndex ];
                if( tempRoom != null ) {
                    if( tempRoom.BeDamagedWall( RIGHT ) ) {
                        isDamaged = true;
                    }
                }
            }
        }

        // 파괴창에 대한 사운드는 여기서 체크합니다.
        if( isDamaged ) {
            // The flag gathers the results of all eight wall-damage calls, so the break sound
            // plays at most once per explosion even when several walls give way.
            context.Audio.PlaySound( "snd_WoodWall_break" );
        }

        // Runs after the wall checks whatever their result: the main camera's GameObject shakes
        // 2.5 units on x and y over 1 second with a bouncing ease-out.
        iTween.ShakePosition( Camera.main.transform.gameObject, iTween.Hash( "x", 2.5f, "y", 2.5f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce ) );
    }

    /// <summary>
    /// Takes a room, shake amount, duration, delay, ease type and a level defaulting to 1.0.
    /// BombShakeRooms passes 1.0 for the start room, 2.0 for adjacent rooms, and 3.0 for rooms two
    /// steps out and for diagonals.
    /// </summary>
    private void ShakeRoom( Room _room, float _shakeAmount, float _shakeTime, float _delayInterval, iTween.EaseType _easeType, float _level = 1.0f ) {
    }

    // #: 폭탄이 터질 때 감전 방의 흔들림을 체크
    private void BombShakeRooms( Room startRoom ) {
        GameContext context = GameContext.GetInstance;
        RoomManager roomManager = RoomManager.GetInstance;

        Room frontRoom = null;
        Room backRoom = null;
        Room rightRoom = null;
        Room leftRoom = null;

        // 방범위 체크용
        int roomY = startRoom.positionY + 1;
        if( roomY >= context.stage.Height )
            roomY = context.stage.Height - 1;

        int roomY2 = startRoom.positionY - 1;
        // Clamping keeps the index non-negative: Y = 0 gives -1, which becomes 0.
        if( roomY2 <= 0 )
            roomY2 = 0;

        int roomX = startRoom.positionX + 1;
        if( roomX >= context.stage.Width )
            roomX = context.stage.Width - 1;

        int roomX2 = startRoom.positionX - 1;
        if( roomX2 <= 0 )
            roomX2 = 0;

        // The four orthogonal neighbours at distance one; because of the clamping, any of them may
        // be the start room itself.
        int tempRoomIndexFront = context.stage.rooms[ startRoom.positionX, roomY ];
        int tempRoomIndexBack = context.stage.rooms[ startRoom.positionX, roomY2 ];
        int tempRoomIndexRight = context.stage.rooms[ roomX, startRoom.positionY ];
        int tempRoomIndexLeft = context.stage.rooms[ roomX2, startRoom.positionY ];

        frontRoom = roomManager[ tempRoomIndexFront ];
        backRoom = roomManager[ tempRoomIndexBack ];
        rightRoom = roomManager[ tempRoomIndexRight ];
        leftRoom = roomManager[ tempRoomIndexLeft ];

        // Diagonal cells combine the clamped X and Y values. At corner (0,0), roomX2 and roomY2
        // are both 0, so the back-left lookup reads the start room's own cell.
        int tempRoomIndexFrontRight = context.stage.rooms[ roomX, roomY ];
        int tempRoomIndexFrontLeft = context.stage.rooms[ roomX2, roomY ];
        int tempRoomIndexBackRight = context.stage.rooms[ roomX, roomY2 ];
        int tempRoomIndexBackLeft = context.stage.rooms[ roomX2, roomY2 ];

        Room frontRightRoom = roomManager[ tempRoomIndexFrontRight ];
        Room frontLeftRoom = roomManager[ tempRoomIndexFrontLeft ];
        Room backRightRoom = roomManager[ tempRoomIndexBackRight ];
        Room backLeftRoom = roomManager[ tempRoomIndexBackLeft ];

        // Shared parameters for every ShakeRoom call below; only the level argument changes with
        // distance.
        float shakeStartAmount = 3;
        float shakeStartTime = 1.0f;
        float shakeDelayTime = 0.2f;

        // 발산
        ShakeRoom( startRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce );
        if( frontRoom != null ) {
            // Skips the start room when clamping made the neighbour lookup land on its own cell.
            if( frontRoom != startRoom ) {
                ShakeRoom( frontRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 2.0f );
            }
            // Second ring: one more step up from the adjacent room, clamped again, then shaken at
            // level 3.0 unless it is the start room.
            roomY = frontRoom.positionY + 1;
            if( roomY >= context.stage.Height )
                roomY = context.stage.Height - 1;

            frontRoom = roomManager[ context.stage.rooms[ frontRoom.positionX, roomY ] ];
            if( frontRoom != null && frontRoom != startRoom ) {
                ShakeRoom( frontRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }

        } else {
            // When the adjacent cell is empty, roomY (already one above and clamped) advances once
            // more, so the room two rows up still gets shaken at level 3.0.
            roomY += 1;
            if( roomY >= context.stage.Height )
                roomY = context.stage.Height - 1;

            frontRoom = roomManager[ context.stage.rooms[ startRoom.positionX, roomY ] ];
            if( frontRoom != null && frontRoom != startRoom ) {
                ShakeRoom( frontRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        }
        if( backRoom != null ) {
            if( backRoom != startRoom ) {
                ShakeRoom( backRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 2.0f );
            }
            // Same two-step walk downward, clamped at row 0.
            roomY2 = backRoom.positionY - 1;
            if( roomY2 <= 0 )
                roomY2 = 0;

            backRoom = roomManager[ context.stage.rooms[ backRoom.positionX, roomY2 ] ];
            if( backRoom != null && backRoom != startRoom ) {
                ShakeRoom( backRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        } else {
            // Empty cell below: roomY2 moves one more row down and is clamped to 0, so near the
            // bottom edge it can reach the start room, which the identity check then skips.
            roomY2 -= 1;
            if( roomY2 <= 0 )
                roomY2 = 0;

            backRoom = roomManager[ context.stage.rooms[ startRoom.positionX, roomY2 ] ];
            if( backRoom != null && backRoom != startRoom ) {
                ShakeRoom( backRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        }

        if( rightRoom != null ) {
            if( rightRoom != startRoom ) {
                ShakeRoom( rightRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 2.0f );
            }
            // Two-step walk to the right, clamped at Width - 1.
            roomX = rightRoom.positionX + 1;
            if( roomX >= context.stage.Width )
                roomX = context.stage.Width - 1;

            rightRoom = roomManager[ context.stage.rooms[ roomX, rightRoom.positionY ] ];
            if( rightRoom != null && rightRoom != startRoom ) {
                ShakeRoom( rightRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        } else {
            // Empty right cell: roomX advances once more from its clamped value before the lookup.
            roomX += 1;
            if( roomX >= context.stage.Width )
                roomX = context.stage.Width - 1;

            rightRoom = roomManager[ context.stage.rooms[ roomX, startRoom.positionY ] ];
            if( rightRoom != null && rightRoom != startRoom ) {
                ShakeRoom( rightRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        }

        if( leftRoom != null ) {
            if( leftRoom != startRoom ) {
                ShakeRoom( leftRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 2.0f );
            }
            // Two-step walk to the left, clamped at column 0.
            roomX2 = leftRoom.positionX - 1;
            if( roomX2 <= 0 )
                roomX2 = 0;

            leftRoom = roomManager[ context.stage.rooms[ roomX2, leftRoom.positionY ] ];
            if( leftRoom != null && leftRoom != startRoom ) {
                ShakeRoom( leftRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        } else {
            // Empty left cell: roomX2 moves one more column left and stops at 0.
            roomX2 -= 1;
            if( roomX2 <= 0 )
                roomX2 = 0;

            leftRoom = roomManager[ context.stage.rooms[ roomX2, startRoom.positionY ] ];
            if( leftRoom != null && leftRoom != startRoom ) {
                ShakeRoom( leftRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
            }
        }

        // Diagonals are shaken at level 3.0 and, unlike the orthogonal rooms, are compared only
        // against null.
        if( frontRightRoom != null ) {
            ShakeRoom( frontRightRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
        }
        if( frontLeftRoom != null ) {
            ShakeRoom( frontLeftRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
        }
        if( backRightRoom != null ) {
            ShakeRoom( backRightRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
        }
        if( backLeftRoom != null ) {
            ShakeRoom( backLeftRoom, shakeStartAmount, shakeStartTime, shakeDelayTime, iTween.EaseType.easeOutBounce, 3.0f );
        }
    }

}
