// Locked notes: one password per account locks pages (the tree page's `locked_by`, which the tree
// shows as `locked`); unlocking opens them all for a while. A locked page's content is not given
// out while its notes are locked.

use crate::account::{hash_password, new_salt};
use crate::ffi::{arg_opt_str, arg_str, CoreError, RustBuffer, Writer};
use crate::store::{iso, now_ms, random_u64, Core, Service};

const UNLOCK_MS: i64 = 15 * 60 * 1000;
const TRIES: u32 = 5;
const BLOCK_MS: i64 = 60 * 1000;

#[derive(Default, Clone)]
pub struct Device {
    pub id: String,
    pub label: Option<String>,
    pub created_at: String,
    pub last_used_at: Option<String>,
    pub expires_at: String,
}
persist!(Device { id, label, created_at, last_used_at, expires_at });

#[derive(Default, Clone)]
pub struct LockedNotes {
    pub account: String,
    pub salt: String,
    pub hash: u64,
    pub unlocked_until: Option<i64>,
    pub failures: u32,
    pub blocked_until: Option<i64>,
    pub devices: Vec<Device>,
    pub reset_code: Option<String>,
}
persist!(LockedNotes { account, salt, hash, unlocked_until, failures, blocked_until, devices, reset_code });

/// Whether the account's locked notes are open now.
pub fn unlocked(s: &Service, account: &str) -> bool {
    s.page_extras.locked_notes.iter().any(|l| l.account == account && l.unlocked_until.is_some_and(|t| t > now_ms()))
}

fn notes<'a>(s: &'a mut Service, me: &str) -> Option<&'a mut LockedNotes> {
    s.page_extras.locked_notes.iter_mut().find(|l| l.account == me)
}

fn no_password() -> CoreError {
    CoreError::server(409, "Set a locked-notes password first", "no_password")
}

/// Checks the password, counting failures (five in a row block tries for a minute).
fn check(l: &mut LockedNotes, password: &str) -> Result<(), CoreError> {
    let t = now_ms();
    if l.blocked_until.is_some_and(|b| b > t) {
        return Err(CoreError::server(429, "Too many wrong passwords. Try again in a minute.", "too_many_attempts"));
    }
    if hash_password(&l.salt, password) == l.hash {
        l.failures = 0;
        l.blocked_until = None;
        return Ok(());
    }
    l.failures += 1;
    if l.failures >= TRIES {
        l.blocked_until = Some(t + BLOCK_MS);
        l.failures = 0;
    }
    Err(CoreError::server(401, "Wrong password", "wrong_password"))
}

fn set_password(l: &mut LockedNotes, password: &str) -> String {
    l.salt = new_salt();
    l.hash = hash_password(&l.salt, password);
    let until = now_ms() + UNLOCK_MS;
    l.unlocked_until = Some(until);
    iso(until)
}

export!(fn uniffi_nv_core_fn_method_core_set_locked_notes_password(core: &Core, password: RustBuffer, current: RustBuffer) -> RustBuffer {
    let (me, password, current) = (core.me()?, arg_str(password), arg_opt_str(current));
    if password.len() < 6 {
        return Err(CoreError::invalid("Use at least 6 characters."));
    }
    let until = core.with_service(|s| {
        if notes(s, &me).is_none() {
            s.page_extras.locked_notes.push(LockedNotes { account: me.clone(), ..Default::default() });
            return Ok(set_password(notes(s, &me).unwrap(), &password));
        }
        let l = notes(s, &me).unwrap();
        check(l, current.as_deref().unwrap_or(""))?;
        Ok(set_password(l, &password))
    })?;
    Ok(crate::ffi::ret_str(&until))
});

export!(fn uniffi_nv_core_fn_method_core_lock_page(core: &Core, page_id: RustBuffer) -> () {
    let (me, page) = (core.me()?, arg_str(page_id));
    core.with_service(|s| {
        s.page_for_reading(&page, &me)?;
        notes(s, &me).ok_or_else(no_password)?;
        s.notes.page_mut(&page).locked_by = Some(me.clone());
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_remove_page_lock(core: &Core, page_id: RustBuffer, password: RustBuffer) -> () {
    let (me, page, password) = (core.me()?, arg_str(page_id), arg_str(password));
    core.with_service(|s| {
        s.page_for_reading(&page, &me)?;
        check(notes(s, &me).ok_or_else(no_password)?, &password)?;
        s.notes.page_mut(&page).locked_by = None;
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_unlock_locked_notes(core: &Core, password: RustBuffer) -> RustBuffer {
    let (me, password) = (core.me()?, arg_str(password));
    let until = core.with_service(|s| {
        let l = notes(s, &me).ok_or_else(no_password)?;
        check(l, &password)?;
        let until = now_ms() + UNLOCK_MS;
        l.unlocked_until = Some(until);
        Ok(iso(until))
    })?;
    Ok(crate::ffi::ret_str(&until))
});

export!(fn uniffi_nv_core_fn_method_core_lock_locked_notes(core: &Core) -> () {
    let me = core.me()?;
    core.with_service(|s| notes(s, &me).map(|l| l.unlocked_until = None));
    Ok(())
});

// LockKeepalive { unlocked, expires_at }: an open unlock is extended.
export!(fn uniffi_nv_core_fn_method_core_keep_locked_notes_unlocked(core: &Core) -> RustBuffer {
    let me = core.me()?;
    let until = core.with_service(|s| {
        let open = unlocked(s, &me);
        let l = notes(s, &me).filter(|_| open)?;
        let until = now_ms() + UNLOCK_MS;
        l.unlocked_until = Some(until);
        Some(iso(until))
    });
    let mut w = Writer::new();
    w.bool(until.is_some()).put(&until);
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_core_locked_notes_status(core: &Core) -> RustBuffer {
    let me = core.me()?;
    let w = core.with_service(|s| {
        let open = unlocked(s, &me);
        let pages = s.notes.pages.iter().filter(|p| p.locked_by.as_deref() == Some(me.as_str())).count() as u32;
        let l = notes(s, &me).cloned().unwrap_or_default();
        let t = now_ms();
        let blocked = l.blocked_until.filter(|b| *b > t);
        let mut w = Writer::new();
        w.bool(l.hash != 0).bool(open).put(&l.unlocked_until.filter(|_| open).map(iso));
        w.u64(if open { (l.unlocked_until.unwrap_or(t) - t).max(0) as u64 } else { 0 }).u32(pages).u32(l.failures).put(&blocked.map(iso));
        w.u32(if blocked.is_some() { 0 } else { TRIES - l.failures });
        w.i32(l.devices.len() as i32);
        for d in &l.devices {
            w.str(&d.id).put(&d.label).str(&d.created_at).put(&d.last_used_at).str(&d.expires_at);
        }
        w
    });
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_core_remove_unlock_device(core: &Core, device_id: RustBuffer) -> () {
    let (me, id) = (core.me()?, arg_str(device_id));
    core.with_service(|s| {
        let l = notes(s, &me).ok_or_else(|| CoreError::not_found("Device"))?;
        let n = l.devices.len();
        l.devices.retain(|d| d.id != id);
        if l.devices.len() == n {
            return Err(CoreError::not_found("Device"));
        }
        Ok(())
    })
});

// Starts a reset with the account's own password; the code goes to the account's email (the
// stand-in keeps it).
export!(fn uniffi_nv_core_fn_method_core_start_locked_notes_reset(core: &Core, account_password: RustBuffer) -> () {
    let (me, pw) = (core.me()?, arg_str(account_password));
    core.with_service(|s| {
        let a = s.account(&me).ok_or(CoreError::SignedOut)?;
        if hash_password(&a.salt, &pw) != a.password_hash {
            return Err(CoreError::server(401, "Wrong password", "wrong_password"));
        }
        let l = notes(s, &me).ok_or_else(no_password)?;
        l.reset_code = Some(format!("{:06}", random_u64() % 1_000_000));
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_finish_locked_notes_reset(core: &Core, code: RustBuffer, new_password: RustBuffer) -> () {
    let (me, code, pw) = (core.me()?, arg_str(code), arg_str(new_password));
    if pw.chars().count() < 4 {
        return Err(CoreError::invalid("The password needs at least 4 characters"));
    }
    core.with_service(|s| {
        let l = notes(s, &me).ok_or_else(no_password)?;
        if l.reset_code.is_none() || l.reset_code.as_deref() != Some(code.trim()) {
            return Err(CoreError::server(400, "That code is not right", "invalid_code"));
        }
        l.reset_code = None;
        l.failures = 0;
        l.blocked_until = None;
        l.devices.clear();
        set_password(l, &pw);
        Ok(())
    })
});

