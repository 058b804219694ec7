using UnityEngine;
/// <summary>
/// Common interface through which spawners and game flow drive each unit type.
/// </summary>
public abstract class AIObject :MonoBehaviour
    {
        //유닛으로부터 연결될 컴포넌트
        /// <summary>
        /// 대상 오브젝트가 플레이어 유닛인지 아닌지 판결한다 = 유닛마다 플레이어인지 아닌지의 처리는 다르다.
        /// </summary>
        public abstract bool GetIsPalyerUnit();

        /// <summary>
        /// 스테이지 등에 의존적이지 않은 값, 각 유닛의 특성에 대한 값들이 초기화 된다.
        /// </summary>
        public abstract void DoGen(bool isPlayers);

        public abstract void DoStun(float stunTime);

        public abstract void SetLevel(int targetLevel);

        /// <summary>
        /// 유닛의 상태를 Idle로 변경
        /// </summary>
        public abstract void SetUnitStateIdle();
        /// <summary>
        /// Pauses the unit's attack or spawn loops, while the coroutines keep running. StopOff
        /// resumes them.
        /// </summary>
        public abstract void StopOn();
        public abstract void StopOff();
    }
